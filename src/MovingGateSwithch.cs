/*
 * Swings a gate arm between a raised and a lowered rotation and switches its linked traffic
 * signals and car stoppers with it. MoveDown and MoveUp set the state and flip the signals and
 * stoppers at once. FixedUpdate then eases the arm toward the target each physics step. A car
 * touching the arm's trigger halts the easing where it is.
 */
using UnityEngine;

public class MovingGateSwithch : MonoBehaviour
{

    /*
     * state 0: the normal state 
     * state 1: moving up
     * state 2: moving down
     */

    private float rotatingAngleSum;
    private int directionFactor = -1;
    private bool isRotationAllowed;
    public GameObject[] AiCarStoppers;
    public GameObject[] trafficSignals;
    public Quaternion upRotation;
    public GameObject downPole;
    public Quaternion downRotation;
    public Quaternion currentRotation;
    public int movingStatus = 0;
    private float speed = 0.02f;

    // Use this for initialization
    void Start()
    {
        if(AiCarStoppers!=null)
        foreach (GameObject each in AiCarStoppers)
        {
            each.SetActive(false);
        }
        // The rotation at start becomes the raised pose and downPole supplies the lowered pose, so
        // the arm's scene placement is its raised position.
        upRotation = transform.rotation;
        currentRotation = transform.rotation;
        downRotation = downPole.transform.rotation;
    }

    public void MoveUp()
    {
        movingStatus = 1;
        foreach (GameObject each in trafficSignals)
        {
            each.GetComponent<TrafficSignTrain>().TurnGreen();
        }
        foreach (GameObject each in AiCarStoppers)
        {
            each.SetActive(false);
        }
    }

    public void MoveDown()
    {
        movingStatus = 2;
        foreach (GameObject each in trafficSignals)
        {
            each.GetComponent<TrafficSignTrain>().TurnRed();
        }
        foreach (GameObject each in AiCarStoppers)
        {
            each.SetActive(true);
        }
    }

    void FixedUpdate()
    {
        switch (movingStatus)
        {
            case 0:
                break;
            case 1:
                // Moves 2% of the remaining angle each step, so the arm slows as it nears the
                // target instead of snapping to it.
                transform.rotation = Quaternion.Lerp(transform.rotation, upRotation, speed);
                break;
            case 2:
                transform.rotation = Quaternion.Lerp(transform.rotation, downRotation, speed);
                break;
            default:
                break;
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "mainCar" || other.gameObject.tag == "AiCar")
        {
            // Stops the easing; the arm keeps its partial angle until the next MoveUp or MoveDown.
            movingStatus = 0;
        }
    }

}
