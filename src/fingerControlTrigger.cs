using UnityEngine;

public class fingerControlTrigger : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        // The distance argument is 2 units; scaling the direction by 4 changes nothing, since only
        // its direction is used.
        if (Physics.Raycast(Camera.main.transform.position, Camera.main.transform.forward * 4f, out hit, 2f))
        {
            if (hit.collider.gameObject.name == "fingerTriggerPlane")
            {
                Debug.Log("HIT the Target");
            }            
        }
    }
}
