/*
 * Puts the transform three levels above a tagged car's collider under ParentToBe while it is
 * inside this trigger, so it rides along, and unparents it on exit.
 */
using UnityEngine;

public class ShipParentTrigger : MonoBehaviour 
{
	public GameObject ParentToBe;

	private void OnTriggerEnter(Collider other)
	{
		if (other.gameObject.tag == "mainCar" || other.gameObject.tag == "AiCar")
		{
			other.transform.parent.parent.parent = ParentToBe.transform;
		}

	}
	private void OnTriggerExit(Collider other)
	{
		if (other.gameObject.tag == "mainCar" || other.gameObject.tag == "AiCar")
		{
			other.transform.parent.parent.parent = null ;
		}

	}
}
