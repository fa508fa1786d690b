/*
 * Handles the car's collisions and trigger volumes by tag, and forwards the game effects to
 * GameManagerLevel on the gameManagerLevel object. The object it sits on also carries
 * SimpleCarController, whose flip counting it switches on and off. Boolean latches debounce
 * repeated contacts. isCollideJustHappen is shared by obstacle hits and dead zones and is cleared
 * by a timed Invoke. The pickup latches are cleared by coroutines that destroy the pickup one
 * second later. Checkpoints are marked as occupied on entry and as passed on exit.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CollisionDetectTrigger : MonoBehaviour
{
    /// <summary>
    /// Invoke target that reopens collision and dead-zone handling after the delay each caller
    /// picks: 4.5 s, 2.5 s or 2 s.
    /// </summary>
    public void CollisionBackToNormal ()
    {
        isCollideJustHappen = false;
    }

    void OnCollisionEnter(Collision collision)
    {
                
        // With isDeductLife false, no collision is handled here at all, trains included; otherwise
        // only one hit is handled per cooldown.
        if (isDeductLife && !isCollideJustHappen)
        {

            if (collision.gameObject.tag == "ObstacleDeduct")
            {
                gameManagerLevel.GetComponent<GameManagerLevel>().DeductLifePrelim();
                if (collision.gameObject.GetComponent<AudioSource>() != null)
                {
                    collision.gameObject.GetComponent<AudioSource>().Play();
                }
                // The rotation maps world up onto the first contact's normal, so the spark points
                // out of the struck surface.
                ContactPoint contact = collision.contacts[0];
                Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                Vector3 pos = contact.point;
                GameObject boom = Instantiate(Resources.Load("Prefabs/spark_particle"), pos, rot) as GameObject;
                Destroy(boom, 1.0f);
                isCollideJustHappen = true;
                Invoke("CollisionBackToNormal", 4.5f);
            }
            else
            {
                // Other objects set the cooldown only if they have an AudioSource; silent objects
                // leave later hits open.
                if (collision.gameObject.GetComponent<AudioSource>() != null)
                {
                    collision.gameObject.GetComponent<AudioSource>().Play();
                    isCollideJustHappen = true;
                    Invoke("CollisionBackToNormal", 2.0f);
                }
            }


            // A train is not tagged ObstacleDeduct, so the else branch above has already run for
            // it. This block adds the explosion, stops the counters and shows the panel.
            if (collision.gameObject.tag == "train")
            {
                if (collision.gameObject.GetComponent<AudioSource>() != null)
                {
                    collision.gameObject.GetComponent<AudioSource>().Play();
                }
                // Hides this object's fifth child, so the outcome depends on the car's child
                // order.
                this.transform.GetChild(4).gameObject.SetActive(false);
                ContactPoint contact = collision.contacts[0];
                Quaternion rot = Quaternion.FromToRotation(Vector3.up, contact.normal);
                Vector3 pos = contact.point;
                GameObject boom = Instantiate(Resources.Load("Prefabs/explosionParticle"), pos, rot) as GameObject;
                Destroy(boom, 3.0f);

                // The timer and the key mission are optional per level; the null checks skip
                // whichever is absent before clearing startCount.
                if (gameManagerLevel.GetComponent<GameManagerLevel>().timerWhole != null)
                {
                    gameManagerLevel.GetComponent<GameManagerLevel>().timerWhole.GetComponent<TimerScript>().startCount = false;
                }

                if (gameManagerLevel.GetComponent<GameManagerLevel>().keyMissionWhole != null)
                {
                    gameManagerLevel.GetComponent<GameManagerLevel>().keyMissionWhole.GetComponent<KeyMissionScript>().startCount = false;
                }

                // The three-second delay matches the explosion particle's lifetime.
                Invoke("ShowUpExplsionPanel", 3.0f);
            }
        }
    }

    /// <summary>
    /// Called by name through Invoke, so renaming it requires changing that string as well.
    /// </summary>
    void ShowUpExplsionPanel()
    {
        gameManagerLevel.GetComponent<GameManagerLevel>().ShowUpExplosionPanel();
    }
    
    void OnTriggerEnter(Collider other)
    {
        
        // Life is added at once. isHeartTriggerOn then blocks further hearts until DestroyHeart
        // clears it one second later.
        if (other.gameObject.tag == "heart" && !isHeartTriggerOn)
        {
            isHeartTriggerOn = true;
            other.GetComponent<RotatingSelf>().rotatingSpeed = 5000; //this can speeds up the life adding procedure, since the function will be triggered sooner
            other.GetComponent<RotatingSelf>().isMovingUp = true; // no force the heart game object hold its original position
            other.GetComponent<RotatingSelf>().AddLifeValue(); //use the function inside attach to the heart game object, which can do the job of increasing life
            StartCoroutine (DestroyHeart(other.gameObject));
        }

        // Same pattern as hearts: the coin is credited immediately, and the latch is held until
        // DestroyCoin runs.
        if (other.gameObject.tag == "coin" && !isCoinTriggerOn)
        {
            isCoinTriggerOn = true;
            other.GetComponent<RotatingSelf>().rotatingSpeed = 5000;
            other.GetComponent<RotatingSelf>().isMovingUp = true;
            other.GetComponent<RotatingSelf>().AddCoin();
            StartCoroutine(DestroyCoin(other.gameObject));
        }


        if (other.gameObject.tag == "key" && !isKeyTriggerOn)
        {
            isKeyTriggerOn = true;
            // There is no null check here, so every key object must carry an AudioSource.
            other.gameObject.GetComponent<AudioSource>().Play();
            other.GetComponent<RotatingSelf>().rotatingSpeed = 5000;
            other.GetComponent<RotatingSelf>().isMovingUp = true;
            gameManagerLevel.GetComponent<GameManagerLevel>().GetKey();
            StartCoroutine(DestroyKey(other.gameObject));
        }


        // Respawns the car at the zone's stored position and direction and stops flip counting. It
        // also holds the shared cooldown for 2.5 s, so obstacle hits and further dead zones are
        // ignored meanwhile.
        if (other.gameObject.tag == "deadZone" && !isCollideJustHappen)
        {            

            gameManagerLevel.GetComponent<GameManagerLevel>().DeductLifeAllAtDeadZone (other.gameObject.GetComponent<DeadzoneResurrectPosStorer>().GetResurrectPos(), other.gameObject.GetComponent<DeadzoneResurrectPosStorer>().GetResurrectDirection());
            this.gameObject.GetComponent<SimpleCarController>().isCountCarFlip = false;
            if (other.gameObject.GetComponent<AudioSource>() != null)
            {
                other.gameObject.GetComponent<AudioSource>().Play();
            }
            isCollideJustHappen = true;
            Invoke("CollisionBackToNormal", 2.5f);
        }

        // Flip-zone tags switch SimpleCarController.isCountCarFlip only on entry. A dead zone also
        // turns it off.
        if (other.gameObject.tag == "leaveFlipZone")
        {
            this.gameObject.GetComponent<SimpleCarController>().isCountCarFlip = false;
        }

        if (other.gameObject.tag == "enterFlipZone")
        {
            this.gameObject.GetComponent<SimpleCarController>().isCountCarFlip = true;
        }

        // isCrossedRed holds for 5 s through HaveCrossedRed, so one crossing costs one life. The
        // sound is taken from the trigger's parent, so the trigger needs a parent.
        if (other.gameObject.tag == "redLightDeduct" && !isCrossedRed)
        {
            isCrossedRed = true;
            gameManagerLevel.GetComponent<GameManagerLevel>().ShowUpRedLightPanel();
            gameManagerLevel.GetComponent<GameManagerLevel>().DeductLifePrelim();

            if (other.transform.parent.gameObject.GetComponent<AudioSource>() != null)
            {
                other.transform.parent.gameObject.GetComponent<AudioSource>().Play();
            }

            Invoke("HaveCrossedRed", 5.0f);
        }

        // A single flag tracks one transparent volume at a time. Every child must have a
        // MeshRenderer, and OnTriggerExit re-enables them.
        if (other.gameObject.tag == "transparentTrigger" && !isTransparentTriggered)
        {
            foreach (Transform child in other.transform)
            {
                child.gameObject.GetComponent<MeshRenderer>().enabled = false;
            }
            isTransparentTriggered = true;
        }


        // Each entry adds a lap. The mission completes once currentLap exceeds requiredLap; with
        // requiredLap 3, that is the entry that makes currentLap 4.
        if (other.gameObject.tag == "lapDestination" && raceLapsCounter != null)
        {            
            raceLapsCounter.GetComponent<RaceLapsCounter>().AddLap();
            if (raceLapsCounter.GetComponent<RaceLapsCounter>().requiredLap < raceLapsCounter.GetComponent<RaceLapsCounter>().currentLap)
            {
                gameManagerLevel.GetComponent<GameManagerLevel>().PressMissionAccomplishedPrelim();
            }
        }


        

        // The checkpoint must carry CheckPointTrigger; the flag marks the car as inside it.
        if (other.gameObject.tag == "checkPoint" && !other.gameObject.GetComponent<CheckPointTrigger>().isTriggering)
        {
            other.gameObject.GetComponent<CheckPointTrigger>().isTriggering = true;
        }
        

    }

    void OnTriggerExit(Collider other)
    {
        
        if (other.gameObject.tag == "transparentTrigger" && isTransparentTriggered)
        {
            foreach (Transform child in other.transform)
            {
                child.gameObject.GetComponent<MeshRenderer>().enabled = true;
            }
            isTransparentTriggered = false;
        }


        // isTrigger is set only when the car leaves a checkpoint it entered, so a checkpoint
        // counts as passed after a full pass-through.
        if (other.gameObject.tag == "checkPoint" && other.gameObject.GetComponent<CheckPointTrigger>().isTriggering)
        {
            other.gameObject.GetComponent<CheckPointTrigger>().isTriggering = false;
            other.gameObject.GetComponent<CheckPointTrigger>().isTrigger = true;
        }

    }

    /// <summary>
    /// Invoke target that reopens red-light handling five seconds after a crossing.
    /// </summary>
    void HaveCrossedRed()
    {
        isCrossedRed = false;
    }

    /// <summary>
    /// Waits one second before destroying the heart, then lets the next heart be picked up.
    /// </summary>
    IEnumerator DestroyHeart (GameObject heart)
    {
        yield return new WaitForSeconds(1.0f);
        Destroy (heart);
        isHeartTriggerOn = false;
    }


    IEnumerator DestroyCoin(GameObject coin)
    {

        yield return new WaitForSeconds(1.0f);
        Destroy(coin);
        isCoinTriggerOn = false;

    }


    IEnumerator DestroyKey (GameObject key)
    {
        yield return new WaitForSeconds(1.0f);
        Destroy(key);
        isKeyTriggerOn = false;
    }


    /// <summary>
    /// Every manager call fetches GameManagerLevel from this object through GetComponent.
    /// </summary>
    public GameObject gameManagerLevel;
    public bool isHeartTriggerOn;
    public bool isCoinTriggerOn;
    public bool isKeyTriggerOn;
    public bool isCollideJustHappen;
    public bool isDeductLife = true;
    public bool isAddLife = true;
    public bool isCrossedRed;
    public bool isTransparentTriggered;
    public GameObject raceLapsCounter; //This is to give current lap to manager to compare against requirement


}
