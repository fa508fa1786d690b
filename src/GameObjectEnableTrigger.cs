/*
 * Hides every listed object when the scene starts and shows them again once a collider tagged
 * "mainCar" enters this trigger, so they appear only after the car passes through. Null entries
 * are skipped.
 */
using UnityEngine;

public class GameObjectEnableTrigger : MonoBehaviour
{
    public GameObject[] gameObjectsToEnable;

    void Start(){
        foreach (GameObject gameObject in gameObjectsToEnable)
        {
            if (gameObject != null)
            {
                gameObject.SetActive(false);
            }
        }
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            foreach (GameObject gameObject in gameObjectsToEnable)
            {
                if (gameObject != null)
                {
                    gameObject.SetActive(true);
                }
            }
        }
    }
}
