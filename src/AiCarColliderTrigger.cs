/*
 * Handles collisions and trigger zones for an AI car that also carries a CarControllerAi. A
 * main-car hit calls hitByMainCar at most once per five seconds. An end-barrier zone hides the
 * barrier's first child for 3.5 seconds. Speed-tagged zones set a fixed maxAllowedSpeed.
 */
using UnityEngine;
using System.Collections;

public class AiCarColliderTrigger : MonoBehaviour {

    /// <summary>
    /// Latch that ignores further main-car hits until BackToNormalTriggerState, invoked 5 s later,
    /// clears it.
    /// </summary>
    private bool isHitbyPlayer;
    private bool isEndBarrierTrigger;

    private void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "mainCar" && !isHitbyPlayer)
        {
            GetComponent<CarControllerAi>().hitByMainCar();
            isHitbyPlayer = true;
            Invoke("BackToNormalTriggerState", 5.0f);
        }
    }
    void BackToNormalTriggerState()
    {
        isHitbyPlayer = false;
    }


    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "endBarrier" && !isEndBarrierTrigger)
        {
            isEndBarrierTrigger = true;
            // Only the first child is switched off; the tagged barrier object itself stays active.
            DeActivateEndBarrier(other.transform.GetChild(0).gameObject);
        }
        // Each tag check is a separate if, so an untagged zone leaves the speed as it was, and the
        // last value set holds until another speed zone is entered.
        if (other.gameObject.tag == "aiSpeedUp")
        {
            GetComponent<CarControllerAi>().maxAllowedSpeed = 30;
        }
        if (other.gameObject.tag == "aiSpeedDown")
        {
            GetComponent<CarControllerAi>().maxAllowedSpeed = 20;
        }

        if (other.gameObject.tag == "aiSpeedDownMost")
        {
            GetComponent<CarControllerAi>().maxAllowedSpeed = 15;
        }
        if (other.gameObject.tag == "aiSpeedDownSnail")
        {
            GetComponent<CarControllerAi>().maxAllowedSpeed = 5;
        }

        if (other.gameObject.tag == "aiSpeed35")
        {
            GetComponent<CarControllerAi>().maxAllowedSpeed = 35;
        }

        if (other.gameObject.tag == "aiSpeed45")
        {
            GetComponent<CarControllerAi>().maxAllowedSpeed = 45;
        }

        if (other.gameObject.tag == "aiSpeed25")
        {
            GetComponent<CarControllerAi>().maxAllowedSpeed = 25;
        }


    }

    void DeActivateEndBarrier(GameObject gb)
    {
        gb.SetActive(false);
        StartCoroutine(BackToNormal (gb));
    }

    IEnumerator BackToNormal(GameObject gb)
    {
        yield return new WaitForSeconds(3.5f);
        gb.SetActive(true);
        // Clearing the latch only after reactivation means entries during the 3.5 s wait are
        // ignored.
        isEndBarrierTrigger = false;
    }

}
