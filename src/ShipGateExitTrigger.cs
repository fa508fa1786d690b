using UnityEngine;

public class ShipGateExitTrigger : MonoBehaviour
{
	bool isEnterTriggered;
	bool isExitTriggered;

	public GameObject shipGateExit;

	public bool isAllowedRepeat = false;
	private void OnTriggerEnter(Collider other)
	{
		//while ship leaves the gate, an action of rotating clockwise is triggered at center of gravity

		if (other.gameObject.tag == "mainCar") 
		{
			if (!isEnterTriggered) {
				shipGateExit.GetComponent<ShipGateMoving> ().RotatingUp ();
				isEnterTriggered = true;
				isExitTriggered = false;
			} 
		}

	}
	private void OnTriggerExit(Collider other)
	{
		// With isAllowedRepeat false the gate is never closed here and the enter trigger stays
		// spent for good.
		if (isAllowedRepeat) {
			if (other.gameObject.tag == "mainCar") {
				if (!isExitTriggered) {
					shipGateExit.GetComponent<ShipGateMoving> ().RotatingDown ();
					isExitTriggered = true;
					isEnterTriggered = false;
				}
			}
		}
	}
}
