using UnityEngine;

/// <summary>
/// Sits on child 3 of a bus body; SimpleCarController enables it and sets car once the body is
/// spawned, so the prefab keeps it disabled.
/// </summary>
public class BrakeLights : MonoBehaviour {

    public SimpleCarController car;
    private Renderer brakeLightRenderer;

    void Start()
    {
        brakeLightRenderer = GetComponent<Renderer>();
    }

    void Update()
    {
        brakeLightRenderer.enabled = car.isBrakeLightOn;
    }
}
