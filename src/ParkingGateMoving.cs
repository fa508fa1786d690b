using UnityEngine;

/// <summary>
/// Parking barrier that swings 0.5 degrees per physics step between 0 and -90, pausing at each end.
/// </summary>
public class ParkingGateMoving : MonoBehaviour
{

    private float rotatingAngleSum;
    private int directionFactor = -1;
    private bool isRotationAllowed = true;
    private int carsInside;
    public float GateOpenTime = 5f;
    public float GateCloseTime = 10f;

    // Use this for initialization
    void Start()
    {
        rotatingAngleSum = 0;
    }

    void FixedUpdate()
    {
        if (isRotationAllowed && carsInside == 0)
        {
            // At the default 50 Hz, 180 steps make a 90 degree swing, which takes about 3.6
            // seconds.
            transform.Rotate(new Vector3(0, 0, directionFactor * 0.5f));
            rotatingAngleSum += directionFactor * 0.5f;
            if (rotatingAngleSum > 0)
            {
                directionFactor = -1;
                isRotationAllowed = false;
                // Back at closed, it waits GateCloseTime before opening again; after the -90 stop
                // it waits GateOpenTime.
                Invoke("AllowRotationOnTime", GateCloseTime);
            }
            if (rotatingAngleSum < -90)
            {
                directionFactor = 1;
                isRotationAllowed = false;
                Invoke("AllowRotationOnTime", GateOpenTime);
            }
        }
    }

    void AllowRotationOnTime()
    {
        isRotationAllowed = true;
    }

    /// <summary>
    /// A vehicle inside the trigger pauses the swing until the last one leaves; a timed pause at
    /// an end still runs its full time.
    /// </summary>
    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar" || other.gameObject.tag == "AiCar")
        {
            carsInside++;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "mainCar" || other.gameObject.tag == "AiCar")
        {
            carsInside--;
        }
    }

}
