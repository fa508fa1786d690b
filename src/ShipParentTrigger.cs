using UnityEngine;

public class ShipParentTrigger : MonoBehaviour 
{
	public GameObject ParentToBe;

	private void OnTriggerEnter(Collider other)
	{
		// Assumes the collider sits three levels below the car root; the car is reparented so it
		// rides along with the ship.
		other.transform.parent.parent.parent = ParentToBe.transform;

	}
	private void OnTriggerExit(Collider other)
	{
		// Detaching sets the car root back to scene level.
		other.transform.parent.parent.parent = null ;

	}
}
