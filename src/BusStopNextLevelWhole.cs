/*
 * The first time the main car enters this trigger, plays this object's sound and asks
 * GameManagerLevel for the next bus stop; later entries do nothing.
 */
using UnityEngine;

public class BusStopNextLevelWhole : MonoBehaviour {

    public GameObject gameManagerLevel;
    public GameObject mainCar;
    SimpleCarController mainCarScript;

    private bool isTriggered;

    // Use this for initialization
    void Start() {
        mainCarScript = mainCar.GetComponent<SimpleCarController>();

    }

    private void OnTriggerEnter(Collider other)
    {
        if (!isTriggered && other.gameObject.tag == "mainCar")
        {
            isTriggered = true;
            gameObject.GetComponent<AudioSource>().Play();
            gameManagerLevel.GetComponent<GameManagerLevel>().ActivateNextBusStop();
        }
    }


}
