/*
 * Briefly stops an AI car entering this trigger. When a mainCar-tagged collider's grandparent has
 * a CarControllerAi, it zeroes that car's motor torque factor and brakes. After one second it
 * restores torque via CheckAxleNumForMaxTorqueFactor.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.AI;

public class AiCarStopTrigger : MonoBehaviour {

    public bool isStopTriggerOn;
    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar" && !isStopTriggerOn && other.transform.parent.parent.gameObject.GetComponent<CarControllerAi>() != null)
        {
            isStopTriggerOn = true;
            other.transform.parent.parent.gameObject.GetComponent<CarControllerAi>().maxMotorTorqueFactor = 0;
            other.transform.parent.parent.gameObject.GetComponent<CarControllerAi>().PressBrakeButton();
            other.transform.parent.parent.gameObject.GetComponent<CarControllerAi>().ReleaseBrakeButtonin6s();
            
            StartCoroutine(BackToNormal (other.transform.parent.parent.gameObject));
        }
    }


    IEnumerator BackToNormal(GameObject aiCar)
    {
        yield return new WaitForSeconds(1.0f);
        aiCar.GetComponent<CarControllerAi>().CheckAxleNumForMaxTorqueFactor();
        // The trigger reopens five seconds after the torque reset, so other cars pass unstopped
        // for about six seconds.
        Invoke("TriggerOnAgain",5.0f);
    }

    void TriggerOnAgain()
    {
        isStopTriggerOn = false;
    }
    
}
