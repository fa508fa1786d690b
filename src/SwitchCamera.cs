using UnityEngine;

/// <summary>
/// On the camera switch button: shows the rear camera in place of the main one for a while.
/// </summary>
public class SwitchCamera : MonoBehaviour {

    public GameObject mainCamera;
    public GameObject rearCamera;

    public void SetRearCamTemp(float seconds)
    {
        rearCamera.SetActive(true);
        mainCamera.SetActive(false);
        Invoke("SetMainCam", seconds);
    }

    void SetMainCam()
    {
        mainCamera.SetActive(true);
        rearCamera.SetActive(false);
    }
}
