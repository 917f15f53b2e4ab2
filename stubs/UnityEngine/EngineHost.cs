// Stand-in for the Unity engine: the frame loop that the host drives (EngineHost), and the
// engine's static services the scripts read: Time, Input, Debug, Application, PlayerPrefs,
// Screen and SceneManager.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// The engine's part as the host drives it: scenes, frames, keys, touches and trigger contacts.
    /// </summary>
    public static class EngineHost
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static string pendingScene;
        static bool loading;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        /// <summary>Builds the named scene's objects; the host sets it.</summary>
        public static Action<string> SceneBuilder;

        /// <summary>The live scene objects, inactive ones included, prefabs left out.</summary>
        public static IEnumerable<GameObject> SceneObjects => objects.Where(g => g.inScene).ToList();

        /// <summary>Ends a run: every object goes, kept ones too, and the input is cleared.</summary>
        public static void Reset()
        {
            foreach (GameObject go in objects.ToList()) Object.Destroy(go);
            objects.Clear();
            pendingScene = null;
            Input.down.Clear();
            Input.next.Clear();
            Input.touches.Clear();
        }

        /// <summary>Destroys what DontDestroyOnLoad did not keep, builds the scene, then wakes it.</summary>
        public static void LoadScene(string name)
        {
            foreach (GameObject go in objects.Where(g => g.transform.parent == null && !g.kept).ToList())
                Object.Destroy(go);
            loading = true;
            try { SceneBuilder(name); }
            finally { loading = false; }
            foreach (GameObject go in objects.Where(g => g.transform.parent == null).ToList()) Wake(go);
        }

        /// <summary>Keeps an object and its children out of the scene, as a prefab.</summary>
        public static void MakePrefab(GameObject prefab)
        {
            prefab.inScene = false;
            foreach (Transform child in prefab.transform.children) MakePrefab(child.gameObject);
        }

        internal static void Wake(GameObject go)
        {
            if (loading || !go.inScene || !go.activeInHierarchy) return;
            foreach (MonoBehaviour script in go.components.OfType<MonoBehaviour>().ToList())
                if (!script.awoken && !script.destroyed)
                {
                    script.awoken = true;
                    Call(script, "Awake");
                }
            foreach (Transform child in go.transform.children.ToList()) Wake(child.gameObject);
        }

        /// <summary>One frame: Start for new scripts, then FixedUpdate and Update on active ones.</summary>
        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Input.down = Input.next;
            Input.next = new HashSet<KeyCode>();
            List<MonoBehaviour> scripts = Running();
            foreach (MonoBehaviour s in scripts)
                if (!s.started && Runs(s))
                {
                    s.started = true;
                    Call(s, "Start");
                }
            foreach (MonoBehaviour s in scripts) if (Runs(s)) Call(s, "FixedUpdate");
            foreach (MonoBehaviour s in scripts) if (Runs(s)) Call(s, "Update");
            foreach (AudioSource audio in objects.Where(g => g.inScene).SelectMany(g => g.components.OfType<AudioSource>()).ToList())
                audio.Advance(deltaTime);
            if (pendingScene != null)
            {
                string name = pendingScene;
                pendingScene = null;
                LoadScene(name);
            }
        }

        static List<MonoBehaviour> Running() =>
            objects.Where(g => g.inScene && g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();

        static bool Runs(MonoBehaviour s) => !s.destroyed && s.enabled && s.gameObject.inScene && s.gameObject.activeInHierarchy;

        public static void PressKey(KeyCode key) => Input.next.Add(key);

        /// <summary>Puts one finger on the screen at the position, or lifts it with null.</summary>
        public static void SetTouch(Vector2? position)
        {
            Input.touches.Clear();
            if (position.HasValue) Input.touches.Add(new Touch { position = position.Value });
        }

        /// <summary>Reports a trigger contact ("Enter", "Stay" or "Exit") to the scripts on target.</summary>
        public static void Trigger(GameObject target, string phase, Collider other)
        {
            foreach (MonoBehaviour s in target.components.OfType<MonoBehaviour>().ToList())
                if (Runs(s)) Call(s, "OnTrigger" + phase, other);
        }

        static void Call(MonoBehaviour script, string name, params object[] args)
        {
            Type type = script.GetType();
            if (!methods.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == args.Length);
                methods[(type, name)] = method;
            }
            if (method == null) return;
            try { method.Invoke(script, args); }
            catch (TargetInvocationException e)
            {
                // As the engine does, a script's exception is logged and the frame goes on.
                Console.Error.WriteLine(e.InnerException);
            }
        }
    }

    public static class Time
    {
        public static float deltaTime;
    }

    public enum KeyCode
    {
        Backspace = 8,
        M = 109,
        P = 112,
    }

    public struct Touch
    {
        public Vector2 position;
    }

    public static class Input
    {
        internal static HashSet<KeyCode> down = new HashSet<KeyCode>(), next = new HashSet<KeyCode>();
        internal static readonly List<Touch> touches = new List<Touch>();

        /// <summary>The host sets it.</summary>
        public static Vector3 mousePosition;

        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static int touchCount => touches.Count;
        public static Touch GetTouch(int index) => touches[index];
    }

    public class Logger
    {
        public bool logEnabled = true;
    }

    public static class Debug
    {
        public static readonly Logger unityLogger = new Logger();

        public static void Log(object message)
        {
            if (unityLogger.logEnabled) Console.Error.WriteLine(message);
        }

        public static void DrawRay(Vector3 start, Vector3 dir, Color color) =>
            Log("DrawRay " + start + " " + dir + " " + color);
    }

    public static class Application
    {
        public static string persistentDataPath = ".";
    }

    public static class PlayerPrefs
    {
        /// <summary>Nothing in this project writes preferences, so every key reads as unset.</summary>
        public static int GetInt(string key, int defaultValue = 0) => defaultValue;
    }

    public static class Screen
    {
        public static int width = 1280, height = 720;
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        /// <summary>The scene is loaded at the end of the frame.</summary>
        public static void LoadScene(string sceneName) => EngineHost.pendingScene = sceneName;
    }
}

namespace UnityEngine.Events
{
    public delegate void UnityAction();
}
