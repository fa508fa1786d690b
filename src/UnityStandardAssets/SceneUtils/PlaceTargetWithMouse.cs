using UnityEngine;

namespace UnityStandardAssets.SceneUtils
{
    // This simple script can be used to position a target using the mouse.
    public class PlaceTargetWithMouse : MonoBehaviour
    {
        public GameObject setTargetOn; // if set, this object will receive the "SetTarget" message when the position changes
        public float surfaceOffset = 1.5f; // allows to raise the target position over the hit surface to avoid clipping

        /// <summary>
        /// Runs only on the frame the left button goes down, so holding the button does not drag
        /// the target.
        /// </summary>
        void Update()
        {
            if (!Input.GetMouseButtonDown (0)) return;

            RaycastHit hit;

            if (!Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit))
                return; // no hit

            // Lifts the target along the surface normal; on flat ground (normal 0,1,0) with the
            // default 1.5 it sits 1.5 units above the hit point.
            transform.position = hit.point + hit.normal * surfaceOffset;

            if (setTargetOn != null)
                setTargetOn.SendMessage ("SetTarget", transform);
        }
    }
}
