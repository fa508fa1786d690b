/*
 * Moves a ship in a straight line from its starting position toward the first waypoint once Move
 * is called, and switches the rear camera rig's AutoCam on and off along the way. Start must run
 * before Move, because it caches the start position, target and distance that Update's
 * interpolation uses. While isGoMoving is set, Update places the ship by elapsed time and toggles
 * AutoCam by the remaining distance.
 */
using UnityEngine;
using UnityStandardAssets.Cameras;

public class ShipMovement : MonoBehaviour
{
    public GameObject ship;
    public WayPointSystem wayPts;
    public bool isGoMoving;
    public Vector3 currentWayPt;
    public float speed = 1.0f;
    private int countWP;
    public GameObject rearCameraRig;

    public Vector3 initPos;
    private float startTime;
    public float journeyLength;

    // Start is called before the first frame update
    void Start()
    {
        countWP = 0;
        initPos = ship.transform.position;
        currentWayPt = wayPts.GetWayPoint(countWP);
        // Update divides distance travelled by this to get the fraction of the path covered.
        journeyLength = Vector3.Distance(initPos, currentWayPt);
    }

    public void Move()
    {
        startTime = Time.time;
        isGoMoving = true;

        // AutoCam is switched off half a second after moving starts, while the rig tilts -30
        // degrees about its x axis.
        Invoke("DisableAutoCam", 0.5f);
        rearCameraRig.transform.Rotate(new Vector3(-30, 0, 0));
    }

    void DisableAutoCam()
    {
        rearCameraRig.GetComponent<AutoCam>().enabled = false;
    }

    void EnableAutoCam()
    {
        rearCameraRig.GetComponent<AutoCam>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {

        if (isGoMoving)
        {
            float distCovered = (Time.time - startTime) * speed;
            // Vector3.Lerp clamps the fraction at 1, so the ship stops on the waypoint; with speed
            // 1 and length 10, after 5 seconds it is halfway.
            float fracJourney = distCovered / journeyLength;

            ship.transform.position = Vector3.Lerp(initPos, currentWayPt, fracJourney);

        }

        float dist = Vector3.Distance(currentWayPt, ship.transform.position);

        //camera briefly follows the ship at certain distances
        if (dist < 92 && dist > 91)
        {
            EnableAutoCam();
            Invoke("DisableAutoCam", 0.5f);
        }

        if (dist < 183 && dist > 182)
        {
            EnableAutoCam();
            Invoke("DisableAutoCam", 0.5f);
        }

        //once its close enough, camera follows again
        if (Vector3.Distance(currentWayPt, ship.transform.position) <= 3)
        {
            EnableAutoCam();
            // A zero rotation leaves the rig's orientation unchanged.
            rearCameraRig.transform.Rotate(new Vector3(0, 0, 0));

            return;
        }

    }
}
