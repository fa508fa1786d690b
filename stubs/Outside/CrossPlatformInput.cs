// Replacement for the Standard Assets' cross-platform input (UnityStandardAssets.CrossPlatformInput):
// virtual axes that on-screen buttons register, read before the input axes.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace UnityStandardAssets.CrossPlatformInput
{
    public static class CrossPlatformInputManager
    {
        internal static readonly Dictionary<string, float> virtualAxes = new Dictionary<string, float>();

        public static bool AxisExists(string name) { return virtualAxes.ContainsKey(name); }

        public static void RegisterVirtualAxis(string name) { virtualAxes[name] = 0f; }

        public static void UnRegisterVirtualAxis(string name) { virtualAxes.Remove(name); }

        public static void SetAxis(string name, float value)
        {
            if (AxisExists(name)) virtualAxes[name] = value;
        }

        /// <summary>The virtual axis where one is registered, else the input axis.</summary>
        public static float GetAxis(string name)
        {
            return virtualAxes.TryGetValue(name, out float value) ? value : Input.GetAxis(name);
        }
    }

    /// <summary>An on-screen button that holds its axis at axisValue while pressed.</summary>
    public class AxisTouchButton : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public string axisName = "Vertical";
        public float axisValue = 1f;

        void OnEnable()
        {
            if (!CrossPlatformInputManager.AxisExists(axisName)) CrossPlatformInputManager.RegisterVirtualAxis(axisName);
        }

        void OnDisable()
        {
            CrossPlatformInputManager.UnRegisterVirtualAxis(axisName);
        }

        public void OnPointerDown(PointerEventData data)
        {
            CrossPlatformInputManager.SetAxis(axisName, axisValue);
        }

        public void OnPointerUp(PointerEventData data)
        {
            CrossPlatformInputManager.SetAxis(axisName, 0f);
        }
    }
}
