// Stand-in for the Unity engine's UI (UnityEngine.UI), pointer events (UnityEngine.EventSystems),
// events (UnityEngine.Events), scenes (UnityEngine.SceneManagement) and navigation (UnityEngine.AI).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    [Serializable]
    public class UnityEvent
    {
        List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) { listeners.Add(call); }

        public void Invoke()
        {
            foreach (UnityAction call in listeners.ToArray()) call();
        }
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
        public Sprite overrideSprite;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;

        public Image image { get { return GetComponent<Image>(); } }
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : Events.UnityEvent
        {
        }

        public ButtonClickedEvent onClick = new ButtonClickedEvent();

        /// <summary>Host side: a tap, which fires only on an active, interactable button.</summary>
        public bool Click()
        {
            if (!gameObject.activeInHierarchy || !enabled || !interactable) return false;
            onClick.Invoke();
            return true;
        }
    }

    /// <summary>Keeps its value within [0, maxValue] (the default minValue), as the engine's slider does.</summary>
    public class Slider : Selectable
    {
        float maximum = 1f;
        float current;

        public float maxValue { get { return maximum; } set { maximum = value; this.value = current; } }
        public float value { get { return current; } set { current = Mathf.Clamp(value, 0f, maximum); } }
    }
}

namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name { get; internal set; }
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static Scene GetActiveScene() { return active; }

        /// <summary>Ends the frame's work, then the host builds the named scene in place of this one.</summary>
        public static void LoadScene(string sceneName) { StandIn.LoadScene(sceneName); }
    }
}

namespace UnityEngine.AI
{
    /// <summary>Plain stand-in: keeps its destination and prints it.</summary>
    public class NavMeshAgent : Behaviour
    {
        public Vector3 destination;

        public bool SetDestination(Vector3 target)
        {
            destination = target;
            Console.WriteLine("[NavMeshAgent] " + name + " heads for " + target);
            return true;
        }
    }
}
