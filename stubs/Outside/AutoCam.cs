// Replacement for the Standard Assets' camera rig (UnityStandardAssets.Cameras.AutoCam): the
// component that is switched on and off; following a target is the renderer's part and not here.
using UnityEngine;

namespace UnityStandardAssets.Cameras
{
    public class AutoCam : MonoBehaviour
    {
    }
}
