/*
 * Flags whether the main car is inside this trigger; BusStopDetectorWhole polls isTriggered for
 * the bay's head and tail.
 */
using UnityEngine;

public class BusStopTriggerEnds : MonoBehaviour {

	public bool isTriggered;

    private void OnTriggerEnter(Collider other)
    {
        if(other.gameObject.tag == "mainCar")
        {
            isTriggered = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            isTriggered = false;
        }
    }

}
