/*
 * Checkpoint flags: set while the car is inside, and after it exits.
 */
using UnityEngine;

public class CheckPointTrigger : MonoBehaviour {


	public bool isTrigger;

	public bool isTriggering;

}
