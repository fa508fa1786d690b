/*
 * Serializable per-axle data: a wheel pair plus motor, steering and brake flags.
 */
using UnityEngine;

[System.Serializable]
public class AxleInfoX
{
    public WheelCollider leftWheel;
    public WheelCollider rightWheel;
    public bool motor;
    public bool steering;
    public bool brake;
}
