/*
 * Judges whether the player's bus has stopped inside a bus-stop bay. Head and tail
 * BusStopTriggerEnds report whether each end of the bay holds the main car. When both do and speed
 * is under 0.1, Update marks the stop correct, showing the green line and flashing the bus's
 * interior light. The first correct stop plays this object's sound, hides the destination logo and
 * asks GameManagerLevel for the next stop. The red line shows while the main car is in this bay's
 * trigger and not correctly stopped.
 */
using UnityEngine;

public class BusStopDetectorWhole : MonoBehaviour {
    public GameObject gameManagerLevel;
    public GameObject mainCar;
    SimpleCarController mainCarScript;

    public GameObject busStopTriggerHead;
    BusStopTriggerEnds busStopTriggerHeadScript;

    public GameObject busStopTriggerTail;
    BusStopTriggerEnds busStopTriggerTailScript;

    public bool isHeadTriggerOn;
    public bool isTailTriggerOn;

    public bool isBusStopAtRightPos;

    public GameObject greenBlanketLineFlash;
    public GameObject redBlanketLineFlash;

    public bool isBusStopMissionFinish;

    public GameObject busStopDestinationLogo;
    // Use this for initialization

    private void Start()
    {
        mainCarScript = mainCar.GetComponent<SimpleCarController>();
        busStopTriggerHeadScript = busStopTriggerHead.GetComponent<BusStopTriggerEnds>();
        busStopTriggerTailScript = busStopTriggerTail.GetComponent<BusStopTriggerEnds>();

        greenBlanketLineFlash.SetActive(false);
        redBlanketLineFlash.SetActive(false);

        busStopDestinationLogo.SetActive(true);
    }

    void Update()
    {
        CheckEndTrigger();
        if (isHeadTriggerOn && isTailTriggerOn)
        {
            if (mainCarScript.currentSpeed < 0.1f && !isBusStopAtRightPos)
            {
                isBusStopAtRightPos = true;
                
            }
        }
        else
        {

            // Leaving either end clears the flag, so the green line and interior light switch off
            // again even after the mission finished.
            isBusStopAtRightPos = false;
        }


        if (isBusStopAtRightPos)
        {
            greenBlanketLineFlash.SetActive(true);
            redBlanketLineFlash.SetActive(false);
            
            mainCarScript.FlashBusInternalLight();

            // Nothing in this class resets isBusStopMissionFinish, so a later correct stop replays
            // neither the sound nor the next-stop request.
            if(!isBusStopMissionFinish)
            {
                gameObject.GetComponent<AudioSource>().Play();

                isBusStopMissionFinish = true;

                busStopDestinationLogo.SetActive(false);
                gameManagerLevel.GetComponent<GameManagerLevel>().ActivateNextBusStop();
            }

            
        }
        else
        {
            greenBlanketLineFlash.SetActive(false);
            mainCarScript.UnflashBusInternalLight();
        }


    }

    private void CheckEndTrigger()
    {
        if (busStopTriggerHeadScript.isTriggered)
        {
            isHeadTriggerOn = true;
        }
        else
        {
            isHeadTriggerOn = false;
        }

        if (busStopTriggerTailScript.isTriggered)
        {
            isTailTriggerOn = true;
        }
        else
        {
            isTailTriggerOn = false;
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            redBlanketLineFlash.SetActive(true);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if(other.gameObject.tag == "mainCar" && !isBusStopAtRightPos)
        {
            // Re-asserted every physics step, so the red line returns as soon as the correct-stop
            // flag clears; Update hides it while the stop is correct.
            redBlanketLineFlash.SetActive(true);

        }
    }

private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            redBlanketLineFlash.SetActive(false);
        }
    }
}
