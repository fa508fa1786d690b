/*
 * Shuttles the object back and forth along x between its start position and movingDistance beyond
 * it, pausing at each end: bridgeForCarTime at the far end and bridgeCloseTime back at the start.
 * Update moves it while isMovingAllowed is true; reaching a bound clears the flag, and Invoke sets
 * it again after the pause.
 */
using UnityEngine;

public class HorizontalMovingBridge : MonoBehaviour
{
    public Vector3 originalPos;
    int movingDirection = 1;
    public float movingSpeed = 0.05f;
    private bool isMovingAllowed = true;
    public float bridgeForCarTime = 10.0f;
    public float bridgeCloseTime = 10.0f;
    public float movingDistance = 8.0f;
    // Use this for initialization
    void Start()
    {
        originalPos = transform.position;
    }

    // Update is called once per frame
    void Update()
    {
        if (isMovingAllowed == true)
        {
            // Moves movingSpeed units per frame in local space, while the bounds below test world
            // x. With a speed of 0.05 and a distance of 8, each leg takes about 160 frames.
            transform.Translate(Vector3.right * movingSpeed * movingDirection);
            if (transform.position.x <= originalPos.x)
            {
                movingDirection = 1;
                isMovingAllowed = false;
                Invoke("AllowMovingOnTime", bridgeCloseTime);
            }
            if (transform.position.x > originalPos.x + movingDistance)
            {
                movingDirection = -1;
                isMovingAllowed = false;
                Invoke("AllowMovingOnTime", bridgeForCarTime);
            }
        }
    }

    void AllowMovingOnTime(){
        isMovingAllowed = true;
    }
}
