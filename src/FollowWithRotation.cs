using UnityEngine;

/// <summary>
/// Copies world position and rotation each frame; gameObjectToFollow must be assigned or Update
/// throws.
/// </summary>
public class FollowWithRotation : MonoBehaviour
{

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        transform.position = gameObjectToFollow.transform.position;
        transform.rotation = gameObjectToFollow.transform.rotation;
    }
    public GameObject gameObjectToFollow;
}
