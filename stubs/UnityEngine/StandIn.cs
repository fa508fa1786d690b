// Stand-in for the Unity engine's player loop: the life cycle of scripts (Awake, OnEnable, Start,
// FixedUpdate, Update, LateUpdate, OnDisable, OnDestroy), Invoke, coroutines, end-of-frame
// Destroy and scene loading. The public members here are host-side: the engine has no public
// form for them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class StandIn
    {
        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public double due;
        }

        class Removal
        {
            public Object target;
            public double due;
        }

        static readonly List<GameObject> scene = new List<GameObject>();
        static readonly List<Invocation> invocations = new List<Invocation>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Removal> removals = new List<Removal>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        internal static bool building;
        static bool inFrame;
        static string sceneToLoad;
        static double fixedTime;

        /// <summary>Host side: builds the named scene's objects; set by the host.</summary>
        public static Action<string> sceneBuilder;

        /// <summary>Host side: builds objects with waking held back, then wakes them, as a scene load does.</summary>
        public static void Build(Action build)
        {
            bool before = building;
            building = true;
            List<GameObject> known = new List<GameObject>(scene);
            try
            {
                build();
            }
            finally
            {
                building = before;
            }
            if (!building)
            {
                foreach (GameObject go in new List<GameObject>(scene))
                {
                    if (!known.Contains(go) && go.transform.parent == null)
                    {
                        Wake(go);
                    }
                }
            }
        }

        /// <summary>Host side: forgets every object, timer, saved value, virtual axis and ad listener, for a fresh run.</summary>
        public static void Reset()
        {
            scene.Clear();
            invocations.Clear();
            coroutines.Clear();
            removals.Clear();
            sceneToLoad = null;
            building = false;
            inFrame = false;
            fixedTime = 0;
            Time.Reset();
            Input.Clear();
            PlayerPrefs.DeleteAll();
            Resources.assets.Clear();
            SceneManager.active = new Scene();
            Application.quit = false;
            AudioListener.volume = 1f;
            AudioListener.pause = false;
            UnityStandardAssets.CrossPlatformInput.CrossPlatformInputManager.virtualAxes.Clear();
            GoogleMobileAds.Api.RewardBasedVideoAd.Instance = new GoogleMobileAds.Api.RewardBasedVideoAd();
        }

        /// <summary>Host side: runs frames of the given real length for that many seconds.</summary>
        public static void Run(float seconds, float frame = 0.02f)
        {
            int frames = (int)Math.Round(seconds / frame);
            for (int i = 0; i < frames && !Application.quit; i++)
            {
                Step(frame);
            }
        }

        /// <summary>Host side: one frame of the player loop.</summary>
        public static void Step(float frame = 0.02f)
        {
            inFrame = true;
            Time.Advance(frame);
            RunFrame();
            inFrame = false;
            Input.EndFrame();
            if (sceneToLoad != null)
            {
                LoadNow();
            }
        }

        /// <summary>Host side: runs Start on the scripts that have not started, as a frame does
        /// before any input reaches it.</summary>
        public static void StartScripts()
        {
            inFrame = true;
            StartAll(LiveScripts());
            inFrame = false;
            if (sceneToLoad != null)
            {
                LoadNow();
            }
        }

        static bool StartAll(List<MonoBehaviour> live)
        {
            foreach (MonoBehaviour script in live)
            {
                if (!script.started && IsLive(script))
                {
                    script.started = true;
                    Call(script, "Start", null);
                    // Once a script asks for a scene load, every call left in the frame is skipped
                    // and the load runs straight after, whereas Unity finishes the frame's
                    // remaining calls first.
                    if (sceneToLoad != null) return false;
                }
            }
            return true;
        }

        static void RunFrame()
        {
            List<MonoBehaviour> live = LiveScripts();
            if (!StartAll(live)) return;
            // There is no cap on catch-up steps like Unity's maximumDeltaTime, so a single
            // 1-second frame runs 50 FixedUpdate rounds at 0.02 each.
            while (fixedTime + Time.fixedDeltaTime <= Time.timeDouble + 1e-5)
            {
                fixedTime += Time.fixedDeltaTime;
                if (!CallAll(live, "FixedUpdate")) return;
            }
            foreach (Invocation invocation in new List<Invocation>(invocations))
            {
                if (invocation.due <= Time.timeDouble + 1e-5 && invocations.Remove(invocation))
                {
                    Call(invocation.target, invocation.method, null);
                    if (sceneToLoad != null) return;
                }
            }
            if (!CallAll(live, "Update")) return;
            foreach (Coroutine routine in new List<Coroutine>(coroutines))
            {
                if (!(routine.waiting is WaitForEndOfFrame) && Ready(routine))
                {
                    Advance(routine);
                    if (sceneToLoad != null) return;
                }
            }
            if (!CallAll(live, "LateUpdate")) return;
            foreach (Coroutine routine in new List<Coroutine>(coroutines))
            {
                if (routine.waiting is WaitForEndOfFrame)
                {
                    Advance(routine);
                    if (sceneToLoad != null) return;
                }
            }
            foreach (Removal removal in new List<Removal>(removals))
            {
                if (removal.due <= Time.timeDouble + 1e-5 && removals.Remove(removal))
                {
                    DestroyNow(removal.target);
                }
            }
        }

        static bool CallAll(List<MonoBehaviour> live, string method)
        {
            foreach (MonoBehaviour script in live)
            {
                if (IsLive(script) && script.started)
                {
                    Call(script, method, null);
                    if (sceneToLoad != null) return false;
                }
            }
            return true;
        }

        static bool IsLive(MonoBehaviour script)
        {
            return !script.destroyed && script.awoken && script.enabledState && script.gameObject.activeInHierarchy;
        }

        static List<MonoBehaviour> LiveScripts()
        {
            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in scene.ToArray())
            {
                if (go.destroyed || !go.activeInHierarchy) continue;
                foreach (Component component in go.components)
                {
                    if (component is MonoBehaviour script && IsLive(script)) live.Add(script);
                }
            }
            return live;
        }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in scene.ToArray())
            {
                if (!go.destroyed) yield return go;
            }
        }

        /// <summary>Host side: the live object of the scene with that name, active ones first.</summary>
        public static GameObject Find(string name)
        {
            GameObject inactive = null;
            foreach (GameObject go in SceneObjects())
            {
                if (go.name != name) continue;
                if (go.activeInHierarchy) return go;
                inactive = inactive ?? go;
            }
            return inactive;
        }

        internal static void Call(object target, string name, object value)
        {
            Type type = target.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; t != null && method == null; t = t.BaseType)
                {
                    foreach (MethodInfo each in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (each.Name == name && each.GetParameters().Length <= 1) { method = each; break; }
                    }
                }
                methods[(type, name)] = method;
            }
            if (method == null) return;
            object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
            object result;
            try
            {
                result = method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                // As the engine does, a script's exception is logged and the frame goes on.
                Debug.Log("[Exception] " + type.Name + "." + name + ": " + e.InnerException.Message);
                return;
            }
            if (result is IEnumerator routine && target is MonoBehaviour owner)
            {
                StartCoroutine(owner, routine);
            }
        }

        internal static void Register(GameObject go)
        {
            scene.Add(go);
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            scene.Remove(go);
            foreach (Transform child in go.transform.children)
            {
                MakeAsset(child.gameObject);
            }
        }

        /// <summary>Runs Awake and OnEnable on every script under the object that is now active.</summary>
        internal static void Wake(GameObject go)
        {
            if (go.isAsset || go.destroyed || !go.activeInHierarchy) return;
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour script && !script.destroyed)
                {
                    if (!script.awoken)
                    {
                        script.awoken = true;
                        Call(script, "Awake", null);
                    }
                    if (script.enabledState && go.activeInHierarchy) Call(script, "OnEnable", null);
                }
            }
            foreach (Transform child in go.transform.children.ToArray())
            {
                Wake(child.gameObject);
            }
        }

        static void Sleep(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.activeSelf) Sleep(child.gameObject);
            }
            foreach (Component component in go.components.ToArray())
            {
                if (component is MonoBehaviour script && script.awoken && script.enabledState)
                {
                    Call(script, "OnDisable", null);
                }
            }
            coroutines.RemoveAll(c => c.owner.gameObject == go);
        }

        internal static void HierarchyActiveChanged(GameObject go, bool before)
        {
            if (building || go.isAsset || before == go.activeInHierarchy) return;
            if (before) Sleep(go);
            else Wake(go);
        }

        internal static void EnabledChanged(Behaviour behaviour)
        {
            if (building || !(behaviour is MonoBehaviour script) || !behaviour.gameObject.activeInHierarchy || behaviour.gameObject.isAsset) return;
            if (!script.enabledState)
            {
                if (script.awoken) Call(script, "OnDisable", null);
            }
            else
            {
                if (!script.awoken)
                {
                    script.awoken = true;
                    Call(script, "Awake", null);
                }
                Call(script, "OnEnable", null);
            }
        }

        internal static void ComponentAdded(Component component)
        {
            if (!building && component is MonoBehaviour script && !component.gameObject.isAsset && component.gameObject.activeInHierarchy)
            {
                script.awoken = true;
                Call(script, "Awake", null);
                if (script.enabledState) Call(script, "OnEnable", null);
            }
        }

        internal static void Destroy(Object target, float delay)
        {
            if (target == null) return;
            removals.Add(new Removal { target = target, due = Time.timeDouble + delay });
        }

        static void DestroyNow(Object target)
        {
            if (target == null) return;
            if (target is GameObject go)
            {
                if (go.activeInHierarchy) Sleep(go);
                go.transform.SetParentRaw(null);
                Erase(go);
            }
            else if (target is Component component)
            {
                if (component is MonoBehaviour script && script.awoken && script.enabledState && component.gameObject.activeInHierarchy)
                {
                    Call(script, "OnDisable", null);
                }
                Forget(component);
            }
            else
            {
                target.destroyed = true;
            }
        }

        static void Erase(GameObject go)
        {
            foreach (Transform child in go.transform.children.ToArray())
            {
                Erase(child.gameObject);
            }
            foreach (Component component in go.components.ToArray())
            {
                Forget(component);
            }
            go.destroyed = true;
            scene.Remove(go);
        }

        static void Forget(Component component)
        {
            if (component is MonoBehaviour script && script.awoken)
            {
                Call(script, "OnDestroy", null);
            }
            component.destroyed = true;
            invocations.RemoveAll(i => i.target == component || i.target.destroyed);
            coroutines.RemoveAll(c => c.owner == component || c.owner.destroyed);
        }

        internal static void Invoke(MonoBehaviour target, string method, float delay)
        {
            invocations.Add(new Invocation { target = target, method = method, due = Time.timeDouble + delay });
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine coroutine = new Coroutine { routine = routine, owner = owner };
            coroutines.Add(coroutine);
            Advance(coroutine);
            return coroutine;
        }

        static bool Ready(Coroutine routine)
        {
            switch (routine.waiting)
            {
                case WaitForSeconds _:
                    return Time.timeDouble + 1e-5 >= routine.waitUntil;
                case WaitForSecondsRealtime _:
                    return Time.realtimeDouble + 1e-5 >= routine.waitUntil;
                // Anything else yielded, including a Coroutine or a nested IEnumerator, resumes on
                // the next frame, where Unity would first wait for that coroutine to finish.
                default:
                    return true;
            }
        }

        static void Advance(Coroutine routine)
        {
            if (!routine.routine.MoveNext())
            {
                coroutines.Remove(routine);
                return;
            }
            routine.waiting = routine.routine.Current;
            if (routine.waiting is WaitForSeconds wait) routine.waitUntil = Time.timeDouble + wait.seconds;
            if (routine.waiting is WaitForSecondsRealtime real) routine.waitUntil = Time.realtimeDouble + real.seconds;
        }

        internal static void LoadScene(string name)
        {
            sceneToLoad = name;
            // Outside a frame the scene is replaced before LoadScene returns, while Unity always
            // completes the load in the next frame; inside a frame it runs when Step or
            // StartScripts ends.
            if (!inFrame) LoadNow();
        }

        static void LoadNow()
        {
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in new List<GameObject>(scene))
            {
                if (!go.destroyed && go.transform.parent == null) DestroyNow(go);
            }
            invocations.Clear();
            coroutines.Clear();
            removals.Clear();
            SceneManager.active = new Scene { name = name };
            Build(() => sceneBuilder?.Invoke(name));
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal float seconds;

        public WaitForSecondsRealtime(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
