/*
 * Halves the assigned AI car's speed slow factor while any collider is inside this trigger;
 * leaving restores 1.
 */
using UnityEngine;
using UnityEngine.AI;

public class AiCarBrakeZoneTrigger : MonoBehaviour {

    public CarControllerAi aiCar;

	private void OnTriggerEnter(Collider other)
    {
        aiCar.maxAllowedSpeedSlowFactor = 0.5f;
    }

    private void OnTriggerExit(Collider other)
    {
        aiCar.maxAllowedSpeedSlowFactor = 1f;
    }
}
