using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The turntable car of the selection scenes. It stands still until a manager sets motor, then
/// drives off on its motor axles.
/// </summary>
public class CarControllerSelect : MonoBehaviour {

    public List<AxleInfo1> axleInfos;
    public float motor;

    void FixedUpdate()
    {
        foreach (AxleInfo1 axleInfo in axleInfos)
        {
            if (axleInfo.motor)
            {
                axleInfo.leftWheel.motorTorque = motor;
                axleInfo.rightWheel.motorTorque = motor;
            }
        }
    }
}
