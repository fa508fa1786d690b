/*
 * Destroys every listed object that still exists when a collider tagged "mainCar" enters this
 * trigger; other colliders are ignored.
 */
using UnityEngine;

public class GameObjectDestroyTrigger : MonoBehaviour
{
    public GameObject[] gameObjectsToDestroy;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar"){
            foreach(GameObject gameObject in gameObjectsToDestroy){
                if (gameObject != null){                
                    Destroy(gameObject);
                }
            }    
        }
    }
}
