// Stand-in for the Unity engine's runtime services: time, input, screen, application, saved
// values, resources, layers, logging, sound, animation, materials and the Android bridge.
// Members marked "Host side" are the host's way in; the engine has no public form for them.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
    public static class Time
    {
        internal static double timeDouble;
        internal static double realtimeDouble;
        public static float timeScale = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)timeDouble; } }
        /// <summary>
        /// Fixed at 0.02 and read-only, where Unity's fixedDeltaTime defaults to 0.02 but can be
        /// set.
        /// </summary>
        public static float fixedDeltaTime { get { return 0.02f; } }

        internal static void Advance(float frame)
        {
            deltaTime = frame * timeScale;
            realtimeDouble += frame;
            timeDouble += deltaTime;
        }

        internal static void Reset()
        {
            timeDouble = 0;
            realtimeDouble = 0;
            timeScale = 1f;
            deltaTime = 0;
        }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        static bool mouseDown;

        /// <summary>Host side: where the pointer is, in screen pixels.</summary>
        public static Vector3 mousePosition;

        /// <summary>Host side: the device's tilt.</summary>
        public static Vector3 acceleration;

        public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

        /// <summary>
        /// Only the left button (0) ever reads as pressed, while Unity reports the right and middle
        /// buttons too.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }

        public static float GetAxis(string axisName)
        {
            axes.TryGetValue(axisName, out float value);
            return value;
        }

        /// <summary>Host side: the key is down for the next frame.</summary>
        public static void PressKey(KeyCode key) { keysDown.Add(key); }

        /// <summary>Host side: the left button goes down at that point for the next frame.</summary>
        public static void ClickMouse(Vector3 position)
        {
            mousePosition = position;
            mouseDown = true;
        }

        /// <summary>Host side: holds an input axis at a value.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

        internal static void EndFrame()
        {
            keysDown.Clear();
            mouseDown = false;
        }

        internal static void Clear()
        {
            EndFrame();
            axes.Clear();
            mousePosition = Vector3.zero;
            acceleration = Vector3.zero;
        }
    }

    public enum ScreenOrientation
    {
        Portrait,
        LandscapeRight
    }

    public static class Screen
    {
        public static ScreenOrientation orientation = ScreenOrientation.Portrait;
        public static int width = 1080;
        public static int height = 1920;
    }

    public enum SystemLanguage
    {
        Arabic, Chinese, Czech, Danish, Dutch, English, Finnish, French, German, Greek, Hebrew, Indonesian,
        Italian, Japanese, Korean, Norwegian, Polish, Portuguese, Russian, Spanish, Swedish, Thai, Turkish,
        Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
    }

    public static class Application
    {
        internal static bool quit;

        /// <summary>
        /// Always false, whereas Unity gives true when running in the editor.
        /// </summary>
        public static bool isEditor { get { return false; } }

        public static string persistentDataPath
        {
            get
            {
                string path = Path.Combine(Path.GetTempPath(), "busgame-data");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        /// <summary>Read from the process's UI culture.</summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                if (culture.TwoLetterISOLanguageName == "zh")
                {
                    string full = culture.Name;
                    if (full.Contains("Hant") || full.EndsWith("TW") || full.EndsWith("HK") || full.EndsWith("MO")) return SystemLanguage.ChineseTraditional;
                    if (full.Contains("Hans") || full.EndsWith("CN") || full.EndsWith("SG")) return SystemLanguage.ChineseSimplified;
                    return SystemLanguage.Chinese;
                }
                string english = culture.IsNeutralCulture || culture.Parent == null ? culture.EnglishName : culture.Parent.EnglishName;
                return Enum.TryParse(english, out SystemLanguage language) ? language : SystemLanguage.Unknown;
            }
        }

        /// <summary>Host side: true once the game asked to quit.</summary>
        public static bool hasQuit { get { return quit; } }

        public static void OpenURL(string url)
        {
            // Only prints the address, where Unity hands it to the system to open.
            Console.WriteLine("[Application] OpenURL " + url);
        }

        public static void Quit()
        {
            Console.WriteLine("[Application] Quit");
            quit = true;
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Values live only in memory and are lost when the process ends or the host resets, while
        /// Unity writes them to disk.
        /// </summary>
        static readonly Dictionary<string, object> values = new Dictionary<string, object>();

        public static bool HasKey(string key) { return values.ContainsKey(key); }
        public static void SetInt(string key, int value) { values[key] = value; }
        public static void SetString(string key, string value) { values[key] = value; }
        public static int GetInt(string key) { return values.TryGetValue(key, out object value) && value is int i ? i : 0; }
        public static string GetString(string key) { return values.TryGetValue(key, out object value) && value is string s ? s : ""; }
        public static void DeleteKey(string key) { values.Remove(key); }
        public static void DeleteAll() { values.Clear(); }
    }

    public static class Resources
    {
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            assets.TryGetValue(path, out Object asset);
            return asset;
        }

        /// <summary>Host side: stores an asset under a path; a stored object leaves the scene.</summary>
        public static void Store(string path, Object asset)
        {
            if (asset is GameObject go)
            {
                StandIn.MakeAsset(go);
            }
            assets[path] = asset;
        }
    }

    public static class LayerMask
    {
        static readonly Dictionary<string, int> layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        /// <summary>Built-in layers keep their numbers; each new name gets the next user layer.</summary>
        public static int NameToLayer(string layerName)
        {
            // An unknown name gets the next free number instead of -1 as in Unity: the first new
            // name gets 8 + 5 - 5 = 8, the next 9, so even a misspelt name yields a layer.
            if (!layers.TryGetValue(layerName, out int layer))
            {
                layer = 8 + layers.Count - 5;
                layers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }
    }

    public static class RenderSettings
    {
        public static bool fog;
    }

    public static class AudioListener
    {
        public static float volume = 1f;
        public static bool pause;
    }

    public class AudioClip : Object
    {
    }

    public class AudioSource : Behaviour
    {
        public float pitch = 1f;
        public bool isPlaying;

        public void Play() { isPlaying = true; }
        public void Stop() { isPlaying = false; }
        /// <summary>
        /// Does nothing and leaves isPlaying unchanged, where Unity plays the clip alongside
        /// whatever the source is playing.
        /// </summary>
        public void PlayOneShot(AudioClip shot) { }
    }

    public class Animator : Behaviour
    {
        Dictionary<string, bool> bools = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { bools[name] = value; }

        public bool GetBool(string name)
        {
            bools.TryGetValue(name, out bool value);
            return value;
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        Material[] materialSlots = new Material[0];

        /// <summary>A copy of the slots, as the engine gives.</summary>
        public Material[] materials
        {
            // Only the array is copied and the Material objects are the stored ones, while Unity's
            // materials getter hands back new instances of them.
            get { return (Material[])materialSlots.Clone(); }
            set { materialSlots = (Material[])value.Clone(); }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public static class ScreenCapture
    {
        /// <summary>Writes a blank placeholder image under persistentDataPath.</summary>
        public static void CaptureScreenshot(string filename, int superSize)
        {
            string path = Path.Combine(Application.persistentDataPath, filename);
            File.WriteAllBytes(path, new byte[0]);
            Console.WriteLine("[ScreenCapture] " + path + " x" + superSize);
        }
    }

    /// <summary>Device stand-in: records and prints every call it was given.</summary>
    public class AndroidJavaObject
    {
        /// <summary>Host side: every call made through the bridge, in order.</summary>
        public static readonly List<string> calls = new List<string>();
        protected string className;

        public AndroidJavaObject(string className, params object[] args)
        {
            this.className = className;
            Record("new " + className, args);
        }

        AndroidJavaObject()
        {
        }

        protected static string Record(string call, object[] args)
        {
            string line = call + "(" + string.Join(", ", Array.ConvertAll(args, a => a?.ToString())) + ")";
            calls.Add(line);
            Console.WriteLine("[Android] " + line);
            return line;
        }

        public void Call(string method, params object[] args)
        {
            Record(className + "." + method, args);
        }

        public T Call<T>(string method, params object[] args)
        {
            return Result<T>(Record(className + "." + method, args));
        }

        public T CallStatic<T>(string method, params object[] args)
        {
            return Result<T>(Record(className + "." + method, args));
        }

        public T GetStatic<T>(string field)
        {
            return Result<T>(className + "." + field);
        }

        static T Result<T>(string name)
        {
            if (typeof(T) == typeof(string)) return (T)(object)name;
            // An object that a call returns was not built by the script: it is not recorded.
            if (typeof(T) == typeof(AndroidJavaObject)) return (T)(object)new AndroidJavaObject { className = name };
            // Numeric, bool and other results come back as their default (0, false, null) rather
            // than any value from a device.
            return default(T);
        }

        public override string ToString()
        {
            return className;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
