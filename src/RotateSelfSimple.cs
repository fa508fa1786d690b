using UnityEngine;

public class RotateSelfSimple : MonoBehaviour
{
    public float rotatingSpeed = 15;

    // Update is called once per frame
    void Update()
    {
        // rotatingSpeed is in degrees per second, so the default 15 makes one turn every 24
        // seconds.
        transform.Rotate(Vector3.up * Time.deltaTime * rotatingSpeed);
    }
}
