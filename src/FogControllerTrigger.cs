/*
 * When an object tagged mainCar enters, switches the global fog to match changeToFog. The setting
 * remains after the car leaves.
 */
using UnityEngine;

public class FogControllerTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            if (changeToFog == false)
            {
                RenderSettings.fog = false;
            }
            else
            {
                RenderSettings.fog = true;
            }

        }
    }

    public bool changeToFog;
}
