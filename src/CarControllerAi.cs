using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Drives an AI car round its waypoint route, below its allowed speed. Speed zones, brake zones,
/// stop triggers and the bus change the speed, the slow factor, the torque factor and the brakes.
/// </summary>
public class CarControllerAi : MonoBehaviour {

    public List<AxleInfoX> axleInfos;
    public WayPointSystem wayPtSystem;
    public float maxMotorTorque;
    public float maxSteeringAngle;
    public float brakeForce;
    /// <summary>
    /// km/h, set by the speed zones from 5 to 45
    /// </summary>
    public float maxAllowedSpeed = 30;
    /// <summary>
    /// 1, halved inside a brake zone
    /// </summary>
    public float maxAllowedSpeedSlowFactor = 1f;
    /// <summary>
    /// 0 while a stop trigger holds the car
    /// </summary>
    public float maxMotorTorqueFactor = 1f;
    public float wayPtReachDistance = 5f;
    public float currentSpeed;
    private int countWP;
    private Rigidbody carRigidbody;

    void Awake()
    {
        carRigidbody = GetComponent<Rigidbody>();
    }

    void Start()
    {
        CheckAxleNumForMaxTorqueFactor();
    }

    public void CheckAxleNumForMaxTorqueFactor()
    {
        // An inactive middle axle means a two-axle car, which takes the manager's torque factor.
        if (!(axleInfos[1].leftWheel.gameObject.activeSelf))
        {
            maxMotorTorqueFactor = FindObjectOfType<AiCarManager>().maxMotorTorqueFactorForTwoAxleBus;
        }
        else
        {
            maxMotorTorqueFactor = 1.0f;
        }
    }

    void FixedUpdate()
    {
        // km/h from the horizontal velocity, as SimpleCarController measures it.
        currentSpeed = Mathf.Sqrt(Mathf.Pow(carRigidbody.velocity.x, 2) + Mathf.Pow(carRigidbody.velocity.z, 2)) * 3.6f;

        float motor = 0;
        if (currentSpeed < maxAllowedSpeed * maxAllowedSpeedSlowFactor)
        {
            motor = maxMotorTorque * maxMotorTorqueFactor;
        }

        // Steers toward the current waypoint, and takes the next one once near; after the last
        // it goes round again.
        Vector3 wayPt = wayPtSystem.GetWayPoint(countWP);
        Vector3 localWayPt = transform.InverseTransformPoint(wayPt);
        float steering = Mathf.Clamp(Mathf.Atan2(localWayPt.x, localWayPt.z) * Mathf.Rad2Deg, -maxSteeringAngle, maxSteeringAngle);
        if (Vector3.Distance(transform.position, wayPt) < wayPtReachDistance)
        {
            countWP = (countWP + 1) % wayPtSystem.transform.childCount;
        }

        foreach (AxleInfoX axleInfo in axleInfos)
        {
            if (axleInfo.motor)
            {
                axleInfo.leftWheel.motorTorque = motor;
                axleInfo.rightWheel.motorTorque = motor;
            }
            if (axleInfo.steering)
            {
                axleInfo.leftWheel.steerAngle = steering;
                axleInfo.rightWheel.steerAngle = steering;
            }
        }
    }

    public void PressBrakeButton()
    {
        foreach (AxleInfoX axleInfo in axleInfos)
        {
            if (axleInfo.brake)
            {
                axleInfo.leftWheel.brakeTorque = brakeForce;
                axleInfo.rightWheel.brakeTorque = brakeForce;
            }
        }
    }

    public void ReleaseBrakeButtonin6s()
    {
        Invoke("ReleaseBrakeButton", 6.0f);
    }

    void ReleaseBrakeButton()
    {
        foreach (AxleInfoX axleInfo in axleInfos)
        {
            if (axleInfo.brake)
            {
                axleInfo.leftWheel.brakeTorque = 0;
                axleInfo.rightWheel.brakeTorque = 0;
            }
        }
    }

    public void hitByMainCar()
    {
        PressBrakeButton();
        ReleaseBrakeButtonin6s();
    }
}
