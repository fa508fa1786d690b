/*
 * Holds inspector references to a car's wheel objects, including an extra rear pair.
 */
using UnityEngine;

public class AiCarWhole : MonoBehaviour {

    public GameObject frontLeft;
    public GameObject frontRight;
    public GameObject rearLeft;
    public GameObject rearRight;

    public GameObject rearLeftLast;
    public GameObject rearRightLast;

}
