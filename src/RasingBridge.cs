/*
 * Lowers and raises a bridge between its start height and movingDistance below it, pausing at each
 * end, and freezes while any mainCar-tagged collider is inside its trigger. Update moves it, a
 * timed Invoke of AllowMovingOnTime resumes it, and the trigger callbacks keep carsInside up to
 * date.
 */
using UnityEngine;

public class RasingBridge : MonoBehaviour
{
    public Vector3 originalPos;
    /// <summary>
    /// Starts at -1, so the bridge first moves down from where Start found it.
    /// </summary>
    int movingDirection = -1;
    public float movingSpeed = 0.05f;
    private bool isMovingAllowed = true;
    private int carsInside;
    public float bridgeForCarTime = 10f;
    public float bridgeCloseTime = 10f;
    public float movingDistance = 8.0f;

    // Start is called before the first frame update
    void Start()
    {
        originalPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMovingAllowed && carsInside == 0)
        {
            // Moves movingSpeed units per frame; with 0.05 and a distance of 8, one trip takes
            // about 160 frames.
            transform.Translate(Vector3.up * movingSpeed * movingDirection);

            if (transform.position.y >= originalPos.y)
            {
                movingDirection = -1;
                isMovingAllowed = false;
                // Invoke looks the method up by its name string, so renaming AllowMovingOnTime
                // stops movement from ever resuming.
                Invoke("AllowMovingOnTime", bridgeCloseTime);
            }
            if (transform.position.y < originalPos.y - movingDistance)
            {
                movingDirection = 1;
                isMovingAllowed = false;
                Invoke("AllowMovingOnTime", bridgeForCarTime);
            }


        }
    }

    void AllowMovingOnTime()
    {
        isMovingAllowed = true;
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            carsInside++;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "mainCar")
        {
            carsInside--;
        }
    }
}
