    /*
     * Holds a respawn position and direction that CollisionDetectTrigger passes to
     * GameManagerLevel when the car enters this dead zone.
     */
    using UnityEngine;

    public class DeadzoneResurrectPosStorer : MonoBehaviour {

        public Vector3 resurrectPos;
        public Vector3 resurrectDir;

        public Vector3 GetResurrectPos ()
        {
            return resurrectPos;
        }
        public Vector3 GetResurrectDirection()
        {
            return resurrectDir;
        }
    }
