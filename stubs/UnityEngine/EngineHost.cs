// Stand-in of the game engine (Unity): the world, the frame loop and the messages the engine sends
// by reflection (Awake, Start, FixedUpdate, Update, LateUpdate, OnGUI, ...), coroutines, scenes and resources.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class EngineHost
    {
        public const float FixedStep = 0.02f;
        static readonly List<Object> s_objects = new List<Object>();
        static readonly List<KeyValuePair<Object, float>> s_destroyQueue = new List<KeyValuePair<Object, float>>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        internal static readonly Dictionary<int, KeyValuePair<string, Action>> s_scenes = new Dictionary<int, KeyValuePair<string, Action>>();
        internal static readonly Dictionary<string, Object> s_resources = new Dictionary<string, Object>();
        internal static int s_iPendingScene = -1;
        internal static int s_iLoadedScene = -1;
        static float s_fFixedAccum;
        internal static bool s_bQuit;

        /// <summary>Empties the world: no object, scene, resource, input or time is left.</summary>
        public static void Reset()
        {
            s_objects.Clear(); s_destroyQueue.Clear(); s_scenes.Clear(); s_resources.Clear();
            s_iPendingScene = -1; s_iLoadedScene = -1; s_fFixedAccum = 0f; s_bQuit = false;
            Time.time = 0f; Time.frameCount = 0;
            Input.Clear();
            // Random is seeded with 0 on each reset, so every run draws the same numbers. Unity
            // seeds it anew when the player starts, so its sequence differs between runs.
            Random.InitState(0);
            EngineReset?.Invoke();
        }
        /// <summary>Other parts of the stand-in clear their own state here.</summary>
        internal static event Action EngineReset;

        public static void RegisterScene(int buildIndex, string name, Action build) { s_scenes[buildIndex] = new KeyValuePair<string, Action>(name, build); }
        public static void RegisterResource(string path, Object asset) { s_resources[path] = asset; }
        public static bool QuitRequested { get { return s_bQuit; } }

        internal static void Register(Object o) { s_objects.Add(o); }
        internal static IEnumerable<Object> AllObjects(Type type) { return s_objects.Where(o => !o.m_bDestroyed && type.IsInstanceOfType(o)).ToList(); }
        internal static IEnumerable<GameObject> GameObjects() { return s_objects.OfType<GameObject>().Where(g => !g.m_bDestroyed).ToList(); }
        internal static List<T> Live<T>() where T : Component
        {
            return s_objects.OfType<T>().Where(c => !c.m_bDestroyed && c.m_gameObject.activeInHierarchy).ToList();
        }

        // ---- messages ----
        internal static MethodInfo FindMethod(Type t, string name)
        {
            string key = t.FullName + "." + name;
            MethodInfo m;
            if (s_methods.TryGetValue(key, out m)) return m;
            for (Type b = t; b != null && m == null && b != typeof(MonoBehaviour); b = b.BaseType)
                m = b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                     .Where(x => x.Name == name).OrderBy(x => x.GetParameters().Length).LastOrDefault();
            return s_methods[key] = m;
        }

        /// <summary>Calls the message on one object, as the engine does: an exception is printed and the frame goes on.</summary>
        public static object SendMessageTo(Object target, string message, params object[] args)
        {
            MethodInfo m = FindMethod(target.GetType(), message);
            if (m == null) return null;
            try
            {
                object r = m.Invoke(target, m.GetParameters().Length == 0 ? null : args);
                if (r is IEnumerator && target is MonoBehaviour) ((MonoBehaviour)target).StartCoroutine((IEnumerator)r);
                return r;
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
            return null;
        }

        /// <summary>Sends the message to each active and enabled script on the object.</summary>
        public static void SendToObject(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>())
                if (mb.isActiveAndEnabled && !mb.m_bDestroyed) SendMessageTo(mb, message, args);
        }

        static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (!mb.m_bDestroyed && mb.enabled && mb.m_gameObject.activeInHierarchy && FindMethod(mb.GetType(), message) != null)
                    SendMessageTo(mb, message, args);
        }

        internal static void Awaken(GameObject go)
        {
            foreach (Component c in go.GetComponentsInChildren<Component>()) Awaken(c);
        }
        internal static void Awaken(Component c)
        {
            var b = c as Behaviour;
            if (b == null || b.m_bAwoken || !c.gameObject.activeInHierarchy) return;
            b.m_bAwoken = true;
            SendMessageTo(b, "Awake");
            if (b.enabled && !b.m_bDestroyed) SendMessageTo(b, "OnEnable");
        }
        internal static void Disable(GameObject go)
        {
            foreach (Behaviour b in go.GetComponentsInChildren<Behaviour>(true))
                if (b.m_bAwoken && b.enabled) SendMessageTo(b, "OnDisable");
        }

        // ---- destruction ----
        internal static void ScheduleDestroy(Object o, float t) { s_destroyQueue.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

        internal static void DestroyNow(Object o)
        {
            if (o.m_bDestroyed) return;
            var go = o as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.m_children.ToList()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToList())
                    if (c is Behaviour && ((Behaviour)c).m_bAwoken) { if (((Behaviour)c).enabled && go.activeInHierarchy) SendMessageTo(c, "OnDisable"); SendMessageTo(c, "OnDestroy"); }
                foreach (Component c in go.m_components) c.m_bDestroyed = true;
                if (go.transform.m_parent != null) go.transform.m_parent.m_children.Remove(go.transform);
                go.m_bDestroyed = true;
            }
            else if (o is Transform) { DestroyNow(((Transform)o).gameObject); return; }
            else if (o is Component)
            {
                var c = (Component)o;
                if (c is Behaviour && ((Behaviour)c).m_bAwoken) SendMessageTo(c, "OnDestroy");
                c.m_bDestroyed = true;
                c.m_gameObject.m_components.Remove(c);
            }
            else o.m_bDestroyed = true;
            s_objects.RemoveAll(x => x.m_bDestroyed);
        }

        // ---- frames ----
        /// <summary>Runs n frames of the game.</summary>
        public static void RunFrames(int n)
        {
            for (int i = 0; i < n && !s_bQuit; i++) RunFrame();
        }

        static void RunFrame()
        {
            if (s_iPendingScene >= 0) LoadPendingScene();
            StartNew();
            // Each frame adds a fixed 1/60 s, whatever the wall clock does; in Unity deltaTime is
            // the measured frame time. With 0.02 s steps the accumulator goes 0.0167 (no step),
            // 0.0333 (one step, 0.0133 left), and so on, so one frame in six runs no FixedUpdate
            // and a second of frames runs 50.
            s_fFixedAccum += Time.deltaTime;
            while (s_fFixedAccum >= FixedStep - 1e-6f)
            {
                s_fFixedAccum -= FixedStep;
                Time.s_bFixed = true;
                Broadcast("FixedUpdate");
                Physics.Simulate(FixedStep);
                Time.s_bFixed = false;
            }
            Broadcast("Update");
            foreach (MonoBehaviour mb in Live<MonoBehaviour>()) RunCoroutines(mb);
            foreach (Component c in Live<Component>()) if (!c.m_bDestroyed) c.EngineUpdate(Time.deltaTime);
            StartNew();     // what Update made starts before the end of the frame
            Broadcast("LateUpdate");
            foreach (Camera cam in Live<Camera>())
                if (cam.enabled) SendToObject(cam.gameObject, "OnRenderImage", new RenderTexture(Screen.width, Screen.height, 24), null);
            GUI.BeginFrame();
            Broadcast("OnGUI");
            GUI.EndFrame();
            foreach (var pair in s_destroyQueue.ToList())
                if (pair.Value <= Time.time + 1e-4f) { s_destroyQueue.Remove(pair); DestroyNow(pair.Key); }
            Input.EndFrame();
            Time.time += Time.deltaTime;
            Time.frameCount++;
        }

        static void StartNew()
        {
            foreach (MonoBehaviour mb in Live<MonoBehaviour>())
                if (!mb.m_bStarted && mb.m_bAwoken && mb.enabled && !mb.m_bDestroyed) { mb.m_bStarted = true; SendMessageTo(mb, "Start"); }
        }

        static void RunCoroutines(MonoBehaviour mb)
        {
            // A coroutine on an inactive object is skipped and stays in the list, so it resumes
            // when the object is active again. Unity stops all coroutines of a behaviour when its
            // GameObject is deactivated.
            foreach (Coroutine co in mb.m_coroutines.ToList())
                if (!mb.m_bDestroyed && mb.m_gameObject.activeInHierarchy) co.Step();
            mb.m_coroutines.RemoveAll(c => c.m_bDone);
        }

        static void LoadPendingScene()
        {
            int index = s_iPendingScene;
            s_iPendingScene = -1;
            foreach (GameObject go in GameObjects())
                if (go.transform.parent == null && !go.m_bKeep) DestroyNow(go);
            s_iLoadedScene = index;
            Console.WriteLine("[scene] " + index + " " + s_scenes[index].Key);
            s_scenes[index].Value?.Invoke();
            Broadcast("OnLevelWasLoaded", index);
        }

        internal static int SceneIndex(string name)
        {
            foreach (var pair in s_scenes) if (pair.Value.Key == name) return pair.Key;
            throw new ArgumentException("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
        }

        internal static void Quit()
        {
            Broadcast("OnApplicationQuit");
            s_bQuit = true;
        }
    }

    public class YieldInstruction { }
    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public void Reset() { }
    }
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float m_fSeconds;
        public WaitForSeconds(float seconds) { m_fSeconds = seconds; }
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> m_predicate;
        public WaitWhile(Func<bool> predicate) { m_predicate = predicate; }
        public override bool keepWaiting { get { return m_predicate(); } }
    }

    /// <summary>A running coroutine: a stack of iterators resumed once a frame, after Update.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly IEnumerator m_root;
        readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        readonly MonoBehaviour m_owner;
        internal bool m_bDone;
        object m_wait;
        float m_fWaitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_owner = owner; m_root = routine; m_stack.Push(routine); }

        bool Waiting()
        {
            if (m_wait is WaitForSeconds) return Time.time < m_fWaitUntil;
            if (m_wait is CustomYieldInstruction) return ((CustomYieldInstruction)m_wait).keepWaiting;
            if (m_wait is Coroutine) return !((Coroutine)m_wait).m_bDone;
            return false;
        }

        internal void Step()
        {
            if (m_bDone || Waiting()) return;
            m_wait = null;
            while (m_stack.Count > 0)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); m_bDone = true; return; }
                if (!more) { m_stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator && !(y is CustomYieldInstruction)) { m_stack.Push((IEnumerator)y); continue; }
                m_wait = y;
                if (y is WaitForSeconds) m_fWaitUntil = Time.time + ((WaitForSeconds)y).m_fSeconds;
                return;
            }
            m_bDone = true;
        }
    }

    public static class Time
    {
        internal static bool s_bFixed;
        /// <summary>1/60 s a frame; the fixed step inside FixedUpdate and the physics step, as the engine gives it.</summary>
        public static float deltaTime { get { return s_bFixed ? EngineHost.FixedStep : 1f / 60f; } }
        /// <summary>
        /// The setter drops the value, so the fixed step stays 0.02 s; in Unity, setting
        /// fixedDeltaTime changes the FixedUpdate and physics step.
        /// </summary>
        public static float fixedDeltaTime { get { return EngineHost.FixedStep; } set { } }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Debug
    {
        /// <summary>
        /// Always true here; in Unity it is true only in the Editor and in development builds.
        /// </summary>
        public static bool isDebugBuild { get { return true; } }
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception e) { Console.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
        /// <summary>
        /// These overloads draw nothing; Unity draws the ray as a line in the Scene view.
        /// </summary>
        public static void DrawRay(Vector3 start, Vector3 dir) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
        public static void DrawRay(Vector3 start, Vector3 dir, Color color, float duration) { }
    }

    public static class Application
    {
        public static int loadedLevel { get { return EngineHost.s_iLoadedScene; } }
        public static void Quit() { EngineHost.Quit(); }
        /// <summary>
        /// Prints the address instead of opening it, as Unity does with the system's browser or
        /// handler.
        /// </summary>
        public static void OpenURL(string url) { Console.WriteLine("[OpenURL] " + url); }
        public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
        public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
    }

    public static class Resources
    {
        /// <summary>
        /// Finds the path only among assets given to EngineHost.RegisterResource, not in Resources
        /// folders as Unity does; an unknown path gives null, as in Unity.
        /// </summary>
        public static Object Load(string path) { Object o; return EngineHost.s_resources.TryGetValue(path, out o) ? o : null; }
        public static Object Load(string path, Type type) { Object o = Load(path); return type.IsInstanceOfType(o) ? o : null; }
        public static T Load<T>(string path) where T : Object { return Load(path) as T; }
    }

    public static class Screen
    {
        /// <summary>
        /// The screen here is a fixed 1024x768; Unity reports the current window or screen
        /// resolution.
        /// </summary>
        public static int width { get { return 1024; } }
        public static int height { get { return 768; } }
    }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    public sealed class HideInInspector : Attribute { }
    /// <summary>
    /// The bounds are dropped; Unity's RangeAttribute keeps them in its min and max fields for the
    /// Inspector.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)] public sealed class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Field)] public sealed class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1, m_Type2;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
    }
    [AttributeUsage(AttributeTargets.Class)] public sealed class CreateAssetMenuAttribute : Attribute { public string fileName, menuName; }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        public static void LoadScene(int sceneBuildIndex)
        {
            if (!EngineHost.s_scenes.ContainsKey(sceneBuildIndex)) throw new ArgumentException("Scene " + sceneBuildIndex + " is not in the build settings");
            EngineHost.s_iPendingScene = sceneBuildIndex;
        }
        public static void LoadScene(string sceneName) { EngineHost.s_iPendingScene = EngineHost.SceneIndex(sceneName); }
    }
}
