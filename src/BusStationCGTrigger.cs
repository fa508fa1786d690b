/*
 * Hides the station object at start and shows it when the main car enters; an optional bus post is
 * hidden then too.
 */
using UnityEngine;

public class BusStationCGTrigger : MonoBehaviour {


    public GameObject busStationCG;
    public GameObject busPostToBeDisappear;
    // Use this for initialization
    void Start () {

        busStationCG.SetActive(false);


	}

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            busStationCG.SetActive(true);

            if (busPostToBeDisappear != null)
            {
                busPostToBeDisappear.SetActive(false);
            }
            
        }
    }

}
