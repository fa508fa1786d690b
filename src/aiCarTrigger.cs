/*
 * Mirrors this component's enabled state onto the listed AI cars: enabling activates them,
 * disabling deactivates them, skipping destroyed or empty entries.
 */
using UnityEngine;

public class aiCarTrigger : MonoBehaviour {

	public GameObject[] aiCarGameObjects;

    private void OnEnable()
    {
        foreach (GameObject aiCar in aiCarGameObjects)
        {
            if(aiCar != null)
            {
                aiCar.SetActive(true);
            }

        }
    }

    private void OnDisable()
    {
        foreach (GameObject aiCar in aiCarGameObjects)
        {
            if (aiCar != null)
            {
                aiCar.SetActive(false);
            }
        }
    }
}
