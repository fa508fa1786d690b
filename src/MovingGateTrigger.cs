/*
 * Lowers every linked gate when a train enters this trigger and raises them all when it leaves.
 * Two flags keep each transition from repeating while the train passes through.
 */
using UnityEngine;

public class MovingGateTrigger : MonoBehaviour
{

    public bool isTriEnterActivated;
    public bool isTriExitActivated;
    public GameObject[] MovingGateGroups;

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.tag == "train" && !isTriEnterActivated)
        {
            foreach (GameObject each in MovingGateGroups)
            {
                each.GetComponent<MovingGateSwithch>().MoveDown();
                // The flags are set inside the loop, so with no gate groups they stay unchanged.
                isTriEnterActivated = true;
                isTriExitActivated = false;
            }
            
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.tag == "train" && !isTriExitActivated)
        {
            foreach (GameObject each in MovingGateGroups)
            {
                each.GetComponent<MovingGateSwithch>().MoveUp();
                isTriExitActivated = true;
                // Re-arms the enter side 2 s after the exit.
                Invoke("BackToNormal", 2f);
            }
        }
    }

    void BackToNormal()
    {
        isTriEnterActivated = false;
    }
}
