// A plain stand-in for the Unity engine: only what the game's scripts and the console start call.
// It keeps the objects of one scene, calls the script messages as Unity does and runs coroutines;
// it renders nothing and plays no sound.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json;

namespace UnityEngine
{
    public class Object
    {
        public string name;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Sprite : Object { }
    public class Texture : Object { }
    public class AudioClip : Object { }

    public class TextAsset : Object
    {
        public string text;
    }

    public struct Color
    {
        public float r, g, b, a;

        public Color(float r, float g, float b, float a = 1f)
        {
            this.r = r; this.g = g; this.b = b; this.a = a;
        }

        public static Color black { get { return new Color(0f, 0f, 0f); } }
    }

    public class GameObject : Object
    {
        public readonly Transform transform;
        public bool activeSelf { get; private set; } = true;
        readonly List<Component> components = new List<Component>();

        /// <summary>
        /// Takes a parent here, which Unity's constructors do not (they take a name and component
        /// types), and registers the object so that each Step finds it.
        /// </summary>
        public GameObject(string name, Transform parent = null)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            transform.parent = parent;
            PlayerLoop.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeInHierarchy
        {
            get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (activeInHierarchy)
                component.Activate();
            return component;
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t)
                    return t;
            return default(T);
        }

        /// <summary>
        /// Deactivating sends no OnDisable here, unlike Unity.
        /// </summary>
        public void SetActive(bool value)
        {
            bool wasActive = activeInHierarchy;
            activeSelf = value;
            if (!wasActive && activeInHierarchy)
                Activate();
        }

        void Activate()
        {
            foreach (Component c in components.ToArray())
                c.Activate();
            foreach (Transform child in transform.children.ToArray())
                if (child.gameObject.activeSelf)
                    child.gameObject.Activate();
        }

        internal IEnumerable<Component> Components { get { return components; } }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform { get { return gameObject.transform; } }

        public T GetComponent<T>()
        {
            return gameObject.GetComponent<T>();
        }

        internal virtual void Activate() { }
    }

    public class Transform : Component
    {
        Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return _parent; }
            set
            {
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (_parent != null) _parent.children.Add(this);
            }
        }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field: changing it sends no OnEnable or OnDisable, unlike Unity.
        /// </summary>
        public bool enabled = true;
    }

    /// <summary>
    /// Awake, OnEnable, Start and Update are found by name, private ones included. Reset is never
    /// called by the engine.
    /// </summary>
    public class MonoBehaviour : Behaviour
    {
        bool awoken;
        internal bool started;

        internal override void Activate()
        {
            if (!awoken)
            {
                awoken = true;
                SendMessage("Awake");
            }
            if (enabled)
                SendMessage("OnEnable");
        }

        internal void SendMessage(string message)
        {
            MethodInfo method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
            if (method == null)
                return;
            try
            {
                method.Invoke(this, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogError(e.InnerException);
            }
        }

        public void StartCoroutine(IEnumerator routine)
        {
            // As in Unity, a coroutine runs to its first yield at once, but here it keeps running
            // when its owner's object is deactivated, whereas Unity stops it.
            PlayerLoop.Resume(new PlayerLoop.Routine { owner = this, body = routine });
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    /// <summary>
    /// The frame loop: the start drives it in real time, tests with a fixed step.
    /// </summary>
    public static class PlayerLoop
    {
        internal class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public float resumeTime;
            public int resumeFrame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<Routine> routines = new List<Routine>();

        /// <summary>Drops every object and coroutine, as loading a new scene does.</summary>
        public static void Clear()
        {
            objects.Clear();
            routines.Clear();
        }

        public static void Step(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;

            List<MonoBehaviour> live = new List<MonoBehaviour>();
            foreach (GameObject go in objects.ToArray())
                if (go.activeInHierarchy)
                    foreach (Component c in go.Components)
                        if (c is MonoBehaviour mb && mb.enabled)
                            live.Add(mb);
            foreach (MonoBehaviour mb in live)
            {
                if (!mb.started)
                {
                    mb.started = true;
                    mb.SendMessage("Start");
                }
            }
            foreach (MonoBehaviour mb in live)
                mb.SendMessage("Update");

            foreach (Routine r in routines.ToArray())
            {
                if (Time.frameCount >= r.resumeFrame && Time.time >= r.resumeTime)
                {
                    routines.Remove(r);
                    Resume(r);
                }
            }
            Input.keysDown.Clear();
        }

        internal static void Resume(Routine r)
        {
            try
            {
                if (!r.body.MoveNext())
                    return;
            }
            catch (Exception e)
            {
                Debug.LogError(e);
                return;
            }
            r.resumeFrame = Time.frameCount + 1;
            // Only WaitForSeconds delays by time; any other yielded value, a nested IEnumerator
            // included, resumes on the next frame, whereas Unity would wait for the nested routine
            // to finish.
            r.resumeTime = r.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            routines.Add(r);
        }
    }

    public static class Time
    {
        public static float deltaTime;
        public static float time;
        public static int frameCount;
    }

    public static class Mathf
    {
        public static float Clamp(float value, float min, float max)
        {
            return value < min ? min : (value > max ? max : value);
        }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

        /// <summary>Holds the key down for the next frame, as a device's key press would.</summary>
        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return keysDown.Contains(key);
        }
    }

    public enum LogType { Error, Log }

    public static class Debug
    {
        public static void Log(object message)
        {
            Application.Send(message, LogType.Log);
        }

        public static void LogError(object message)
        {
            Application.Send(message, LogType.Error);
        }
    }

    public enum RuntimePlatform { OSXPlayer, WindowsPlayer, LinuxPlayer, Android, IPhonePlayer }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        public static event LogCallback logMessageReceived;
        public static event Action quitting;

        public static RuntimePlatform platform = OperatingSystem.IsWindows() ? RuntimePlatform.WindowsPlayer
            : OperatingSystem.IsMacOS() ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        /// <summary>
        /// A fixed value in this stub; Unity reports the device's current network.
        /// </summary>
        public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static void Quit()
        {
            // Only raises quitting here, and the process goes on, whereas a Unity player would
            // shut down.
            if (quitting != null)
                quitting();
        }

        internal static void Send(object message, LogType type)
        {
            if (logMessageReceived != null)
                logMessageReceived(message == null ? "Null" : message.ToString(), string.Empty, type);
        }
    }

    public static class Resources
    {
        /// <summary>Reads Resources/path.json beside the program as a TextAsset; null when it is missing.</summary>
        public static Object Load(string path)
        {
            // Reads only path plus .json from a Resources folder beside the program, rather than
            // Unity's built-in Resources assets.
            string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
            if (!File.Exists(file))
                return null;
            return new TextAsset { name = path, text = File.ReadAllText(file) };
        }
    }

    public static class JsonUtility
    {
        public static T FromJson<T>(string json)
        {
            // Uses Newtonsoft.Json here, which, unlike JsonUtility, also fills public properties
            // and ignores private [SerializeField] fields.
            return JsonConvert.DeserializeObject<T>(json);
        }
    }

    /// <summary>
    /// Keeps its keys in a file, by default PlayerPrefs.json in the user's data folder under
    /// QuizGame; the environment variable QUIZGAME_PREFS, or path, points it elsewhere.
    /// </summary>
    public static class PlayerPrefs
    {
        static string _path = Environment.GetEnvironmentVariable("QUIZGAME_PREFS") ?? Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "QuizGame", "PlayerPrefs.json");
        static Dictionary<string, string> keys;

        /// <summary>Setting it drops the keys in memory; they are read again from the new file.</summary>
        public static string path
        {
            get { return _path; }
            set { _path = value; keys = null; }
        }

        static Dictionary<string, string> Keys
        {
            get
            {
                if (keys == null)
                    keys = File.Exists(_path) ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(_path)) : new Dictionary<string, string>();
                return keys;
            }
        }

        public static bool HasKey(string key)
        {
            return Keys.ContainsKey(key);
        }

        public static string GetString(string key)
        {
            string value;
            return Keys.TryGetValue(key, out value) ? value : string.Empty;
        }

        public static void SetString(string key, string value)
        {
            Keys[key] = value;
        }

        /// <summary>
        /// Keys reach the file only here; Unity also writes PlayerPrefs when the application quits.
        /// </summary>
        public static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(_path)));
            File.WriteAllText(_path, JsonConvert.SerializeObject(Keys));
        }
    }

    /// <summary>The platform's achievements service: it logs each report and answers success.</summary>
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Debug.Log("Social: " + achievementID + " reported at " + progress + "%");
            callback(true);
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool isPlaying { get; private set; }

        /// <summary>
        /// isPlaying stays true until Stop, even for a missing or non-looping clip, whereas Unity
        /// stops at the clip's end and plays nothing without a clip.
        /// </summary>
        public void Play()
        {
            isPlaying = true;
            Debug.Log("(audio) " + (clip == null ? "nothing" : clip.name));
        }

        public void Stop()
        {
            isPlaying = false;
        }
    }

    public class Animator : Behaviour
    {
        /// <summary>The state last played, by name or by number.</summary>
        public string state;

        public void Play(string stateName)
        {
            state = stateName;
        }

        public void Play(int stateNameHash)
        {
            state = stateNameHash.ToString();
        }
    }

    public class CanvasGroup : Component
    {
        public bool interactable = true;
    }
}

namespace UnityEngine.SceneManagement { }

namespace UnityEngine.SocialPlatforms { }
