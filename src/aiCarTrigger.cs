using UnityEngine;

public class aiCarTrigger : MonoBehaviour {

	public GameObject[] aiCarGameObjects;

    /// <summary>
    /// Mirrors this object's active state onto every listed AI car.
    /// </summary>
    private void OnEnable()
    {
        foreach (GameObject transform in aiCarGameObjects)
        {
            if(transform != null)
            {
                transform.gameObject.SetActive(true);
            }

        }
    }

    private void OnDisable()
    {
        foreach (GameObject transform  in aiCarGameObjects)
        {
            if (transform != null)
            {
                transform.gameObject.SetActive(false);
            }
        }
    }
}
