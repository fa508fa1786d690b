/*
 * When the main car first enters, sets a temporary rear camera through SwitchCamera and starts
 * ShipMovement, only once because of isTriggered; each time it leaves, every listed indicator
 * object is hidden.
 */
using UnityEngine;

public class ShipStartMoveTrigger : MonoBehaviour
{
	public GameObject shipMovementManager;
	public GameObject[] indicatorToDisappears;

	public bool isTriggered;

	public GameObject CameraSwitchButton;

	private void OnTriggerEnter(Collider other)
	{
		//while ship start to move on water, stop the generation of AI car behind
		if (other.gameObject.tag == "mainCar") 
		{
			if (!isTriggered)
			{
				CameraSwitchButton.GetComponent<SwitchCamera>().SetRearCamTemp(15);
				shipMovementManager.GetComponent<ShipMovement> ().Move ();
				isTriggered = true;
			}
		}

	}
	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag =="mainCar") 
		{
			foreach (GameObject indicator in indicatorToDisappears) 
			{
				indicator.SetActive (false);
			}

		}
	}
}
