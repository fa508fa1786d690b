/*
 * Shows a lap counter and counts laps from four checkpoint objects. Each checkpoint carries a
 * CheckPointTrigger whose isTrigger flag records that it was passed. Every frame, Update redraws
 * the text and clears all flags if checkpoint 2, 3 or 4 is set while checkpoint 1 is not, so
 * checkpoints only count when checkpoint 1 came first. AddLap is called from elsewhere; it adds a
 * lap only when all four flags are set, and it clears them in every case.
 */
using UnityEngine;
using UnityEngine.UI;

public class RaceLapsCounter : MonoBehaviour
{
    public int requiredLap;
    public Text lapCounterText;
    public Text lapCounterTextShadow;
    public GameObject checkPt1Trigger;
    public GameObject checkPt2Trigger;
    public GameObject checkPt3Trigger;
    public GameObject checkPt4Trigger;
    public int currentLap;

    // Start is called before the first frame update
    void Start()
    {
        // Overrides any inspector value, so a race starts at lap 1.
        currentLap = 1;
    }

    // Update is called once per frame
    void Update()
    {
        // Rebuilt each frame; with currentLap 2 and requiredLap 3, both texts read "LAP 2/3".
        lapCounterText.text = "LAP " + currentLap.ToString() + "/" + requiredLap.ToString();
        lapCounterTextShadow.text = "LAP " + currentLap.ToString() + "/" + requiredLap.ToString();

        // to counter the case when player moving back from chkpt2 to chkpt1.
        if (checkPt4Trigger.GetComponent<CheckPointTrigger>().isTrigger && !checkPt1Trigger.GetComponent<CheckPointTrigger>().isTrigger)
        {
            TurnAllTriggersFalse();
        }
        else if (checkPt3Trigger.GetComponent<CheckPointTrigger>().isTrigger && !checkPt1Trigger.GetComponent<CheckPointTrigger>().isTrigger)
        {
            TurnAllTriggersFalse();
        }
        else if (checkPt2Trigger.GetComponent<CheckPointTrigger>().isTrigger && !checkPt1Trigger.GetComponent<CheckPointTrigger>().isTrigger)
        {
            TurnAllTriggersFalse();
        }
    }

    public void AddLap()
    {
        // Needs all four flags at once; a partial circuit falls through to the reset below without
        // counting.
        if (checkPt1Trigger.GetComponent<CheckPointTrigger>().isTrigger && checkPt2Trigger.GetComponent<CheckPointTrigger>().isTrigger && checkPt3Trigger.GetComponent<CheckPointTrigger>().isTrigger && checkPt4Trigger.GetComponent<CheckPointTrigger>().isTrigger)
        {
            GetComponent<AudioSource>().Play();
            currentLap++;
        }

        checkPt1Trigger.GetComponent<CheckPointTrigger>().isTrigger = false;
        checkPt2Trigger.GetComponent<CheckPointTrigger>().isTrigger = false;
        checkPt3Trigger.GetComponent<CheckPointTrigger>().isTrigger = false;
        checkPt4Trigger.GetComponent<CheckPointTrigger>().isTrigger = false;
    }

    void TurnAllTriggersFalse()
    {
        checkPt1Trigger.GetComponent<CheckPointTrigger>().isTrigger = false;
        checkPt2Trigger.GetComponent<CheckPointTrigger>().isTrigger = false;
        checkPt3Trigger.GetComponent<CheckPointTrigger>().isTrigger = false;
        checkPt4Trigger.GetComponent<CheckPointTrigger>().isTrigger = false;
    }
}
