/*
 * Deactivates each listed object when a collider tagged "mainCar" enters this trigger. Null
 * entries are skipped, and the objects stay in the scene so they can be re-enabled.
 */
using UnityEngine;

public class GameObjectDisableTrigger : MonoBehaviour
{
    public GameObject[] gameObjectsToDisable;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            foreach (GameObject gameObject in gameObjectsToDisable){
                if (gameObject != null)
                {
                    gameObject.SetActive(false);
                }
            }
        }
    }
}
