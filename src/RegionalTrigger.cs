/*
 * When a mainCar-tagged collider enters this trigger, switches off every object in
 * regionsDeActivate and then switches on every object in regionsActivate; a null array is skipped.
 */
using UnityEngine;

public class RegionalTrigger : MonoBehaviour
{
    public GameObject[] regionsActivate;
    public GameObject[] regionsDeActivate;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            // Deactivating first means an object listed in both arrays ends up active.
            DeActivateRegion();
            ActivateRegion();
        }

    }

    void DeActivateRegion()
    {
        if (regionsDeActivate != null)
        {
            for (int i = 0; i < regionsDeActivate.Length; i++)
            {
                regionsDeActivate[i].SetActive(false);
            }

        }
    }

    void ActivateRegion()
    {
        if (regionsActivate != null)
        {
            for (int i = 0; i < regionsActivate.Length; i++)
            {
                regionsActivate[i].SetActive(true);
            }

        }
    }
}
