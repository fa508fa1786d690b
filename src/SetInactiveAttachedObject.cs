/*
 * Schedules, from Start, deactivation of its own GameObject after timeToDisappear seconds (ten by
 * default); Invoke finds InactiveItself by name.
 */
using UnityEngine;

public class SetInactiveAttachedObject : MonoBehaviour {

	private void Start()
	{
		ReadyToDisappear ();
	}

	private void InactiveItself()
	{
		this.gameObject.SetActive (false);
	}

	private void ActiveItself()
	{
		this.gameObject.SetActive (true);
	}

	private void ReadyToDisappear()
	{
		Invoke ("InactiveItself", timeToDisappear);
	}

	public float timeToDisappear = 10.0f;
}
