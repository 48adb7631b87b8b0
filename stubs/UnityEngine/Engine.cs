// Stand-in for the Unity engine: the player loop that a host (the example, the tests) drives frame
// by frame, with time, input, the application, saved preferences, resources and logging. It draws
// nothing and detects no collisions: the host delivers contacts.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace UnityEngine
{
    /// <summary>
    /// The engine's loop, for its host: Step runs one frame, Contact delivers a contact, PressKey
    /// holds a key down for the next frame, Reset empties the scene.
    /// </summary>
    public static class Engine
    {
        internal class Invoke
        {
            public MonoBehaviour owner;
            public string method;
            public double next;
            public float rate;
        }

        internal static readonly List<GameObject> roots = new List<GameObject>();
        internal static readonly List<Coroutine> routines = new List<Coroutine>();
        internal static readonly List<Invoke> invokes = new List<Invoke>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        internal static int frameCount;
        static readonly Vector2 gravity = new Vector2(0, -9.81f);

        /// <summary>
        /// Set by Application.Quit: the host ends its loop.
        /// </summary>
        public static bool quitRequested;

        /// <summary>
        /// One frame of 1/targetFrameRate seconds (1/60 when unset): physics, Start, Update,
        /// coroutines, invokes, then the destroys of the frame.
        /// </summary>
        public static void Step()
        {
            Time.deltaTime = 1f / (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60);
            Time.now += Time.deltaTime;
            frameCount++;

            var components = ActiveComponents().ToList();
            foreach (var rb in components.OfType<Rigidbody2D>())
            {
                if (rb.bodyType == RigidbodyType2D.Static)
                    continue;
                rb.velocity += gravity * (rb.gravityScale * Time.deltaTime);
                rb.transform.position += (Vector3)(rb.velocity * Time.deltaTime);
                rb.transform.localEulerAngles += new Vector3(0, 0, rb.angularVelocity * Time.deltaTime);
            }
            foreach (var joint in components.OfType<TargetJoint2D>().Where(j => j.enabled))
                joint.transform.position = new Vector3(joint.target.x, joint.target.y, joint.transform.position.z);

            var scripts = components.OfType<MonoBehaviour>().ToList();
            foreach (var m in scripts.Where(m => m.live && !m.started))
            {
                m.started = true;
                m.Send("Start");
            }
            foreach (var m in scripts.Where(m => m.live && m.started))
                m.Send("Update");

            foreach (var co in routines.ToList())
            {
                if (!routines.Contains(co))
                    continue;
                if (!co.owner || !co.owner.gameObject.activeInHierarchy)
                    routines.Remove(co);
                else if (co.www != null ? co.www.isDone : co.until >= 0 ? Time.now >= co.until - 1e-6 : co.frame != frameCount)
                    Advance(co);
            }

            foreach (var i in invokes.ToList())
            {
                if (!i.owner)
                    invokes.Remove(i);
                else if (Time.now >= i.next - 1e-6)
                {
                    i.next += i.rate;
                    i.owner.Send(i.method);
                }
            }

            while (pendingDestroy.Count > 0)
            {
                var o = pendingDestroy[0];
                pendingDestroy.RemoveAt(0);
                DestroyNow(o);
            }
            keysDown.Clear();
        }

        /// <summary>
        /// Runs frames for that many seconds of game time, or until the game quits.
        /// </summary>
        public static void Run(float seconds)
        {
            double end = Time.now + seconds - 1e-6;
            while (Time.now < end && !quitRequested)
                Step();
        }

        public static void PressKey(KeyCode key)
        {
            keysDown.Add(key);
        }

        /// <summary>
        /// Delivers a contact between two enabled colliders on active objects: OnTriggerStay2D then
        /// OnTriggerExit2D where either is a trigger, else OnCollisionEnter2D, to each side's scripts
        /// with the other side.
        /// </summary>
        public static void Contact(Collider2D a, Collider2D b)
        {
            if (!a || !b || !a.enabled || !b.enabled || !a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy)
                return;
            if (a.isTrigger || b.isTrigger)
            {
                foreach (var message in new[] { "OnTriggerStay2D", "OnTriggerExit2D" })
                {
                    SendAll(a.gameObject, message, b);
                    SendAll(b.gameObject, message, a);
                }
            }
            else
            {
                SendAll(a.gameObject, "OnCollisionEnter2D", new Collision2D(b.gameObject));
                SendAll(b.gameObject, "OnCollisionEnter2D", new Collision2D(a.gameObject));
            }
        }

        static void SendAll(GameObject go, string message, object arg)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
                m.Send(message, arg);
        }

        /// <summary>
        /// Destroys every object and clears time, input, coroutines and invokes.
        /// </summary>
        public static void Reset()
        {
            foreach (var go in roots.ToList())
                DestroyNow(go);
            routines.Clear();
            invokes.Clear();
            pendingDestroy.Clear();
            keysDown.Clear();
            Time.now = 0;
            frameCount = 0;
            quitRequested = false;
        }

        internal static IEnumerable<Component> ActiveComponents()
        {
            var stack = new Stack<GameObject>(roots.Where(r => r.activeSelf).Reverse());
            while (stack.Count > 0)
            {
                var go = stack.Pop();
                foreach (var c in go.components)
                    yield return c;
                for (int i = go.transform.children.Count - 1; i >= 0; i--)
                    if (go.transform.children[i].gameObject.activeSelf)
                        stack.Push(go.transform.children[i].gameObject);
            }
        }

        internal static void Propagate(GameObject go, bool on)
        {
            foreach (var m in go.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && go.activeInHierarchy)
                    m.Wake();
                else if (!on)
                    m.Sleep();
            }
            if (!on)
                routines.RemoveAll(co => co.owner.gameObject == go);
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.activeSelf)
                    Propagate(child.gameObject, on);
        }

        internal static void Advance(Coroutine co)
        {
            bool more;
            try
            {
                more = co.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more)
            {
                routines.Remove(co);
                return;
            }
            object y = co.routine.Current;
            co.www = y as WWW;
            co.until = y is WaitForSeconds w ? Time.now + w.seconds : y is WaitForSecondsRealtime r ? Time.now + r.seconds : -1;
            co.frame = frameCount;
        }

        internal static void DestroyNow(Object o)
        {
            if (!o)
                return;
            if (o is Component c)
            {
                if (c is MonoBehaviour m)
                {
                    m.Sleep();
                    if (m.awoken)
                        m.Send("OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            var go = (GameObject)o;
            if (go.activeInHierarchy)
                Propagate(go, false);
            go.transform.Detach();
            MarkDestroyed(go);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (var c in go.components)
            {
                c.destroyed = true;
                if (c is MonoBehaviour m && m.awoken)
                    m.Send("OnDestroy");
            }
            foreach (var child in go.transform.children)
                MarkDestroyed(child.gameObject);
        }
    }

    /// <summary>
    /// Game time, advanced by Engine.Step. There is no time scale: scaled and unscaled time agree.
    /// </summary>
    public static class Time
    {
        internal static double now;

        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get { return deltaTime; } }
        public static float unscaledTime { get { return (float)now; } }
    }

    public enum KeyCode
    {
        Escape
    }

    public static class Input
    {
        public static bool multiTouchEnabled = true;

        /// <summary>
        /// The pointer in screen pixels, set by the host.
        /// </summary>
        public static Vector3 mousePosition;

        /// <summary>
        /// True during the frame after the host pressed the key.
        /// </summary>
        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysDown.Contains(key);
        }
    }

    public enum RuntimePlatform
    {
        LinuxPlayer,
        Android,
        IPhonePlayer
    }

    public enum SystemLanguage
    {
        Chinese,
        English,
        ChineseSimplified,
        ChineseTraditional,
        Unknown
    }

    /// <summary>
    /// The player settings of this build, which a host may change.
    /// </summary>
    public static class Application
    {
        public static int targetFrameRate = -1;
        public static string version = "1.0";
        public static string identifier = "com.company.game";
        public static string productName = "Game";
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;

        /// <summary>
        /// Follows the culture of the process.
        /// </summary>
        public static SystemLanguage systemLanguage
        {
            get
            {
                switch (CultureInfo.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "zh":
                        return SystemLanguage.Chinese;
                    case "en":
                        return SystemLanguage.English;
                    default:
                        return SystemLanguage.Unknown;
                }
            }
        }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            Engine.quitRequested = true;
        }
    }

    /// <summary>
    /// The screen in pixels; 720x1280 unless the host sets another.
    /// </summary>
    public static class Screen
    {
        public static int width = 720;
        public static int height = 1280;
    }

    public static class SystemInfo
    {
        public static string deviceUniqueIdentifier { get { return Environment.MachineName; } }
    }

    /// <summary>
    /// Writes each message on a line of its own to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    /// <summary>
    /// Saved ints, kept in the file named by PLAYERPREFS_PATH (else PlayerPrefs.txt in the current
    /// folder), one "key TAB value" a line, written at each change and read back on the next run.
    /// </summary>
    public static class PlayerPrefs
    {
        static Dictionary<string, int> values;

        static string FilePath { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "PlayerPrefs.txt"; } }

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null)
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('\t')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                return values;
            }
        }

        static void Save()
        {
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Values.ContainsKey(key);
        }

        public static void DeleteKey(string key)
        {
            Values.Remove(key);
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }
    }

    /// <summary>
    /// Loads assets from the Resources folder beside the program: a .png as a blank sprite named by
    /// its path, a ScriptableObject from the JSON of its fields, anything else as a TextAsset.
    /// </summary>
    public static class Resources
    {
        public static Object Load(string path)
        {
            return Load<Object>(path);
        }

        public static T Load<T>(string path) where T : Object
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(full) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            Object asset;
            if (Path.GetExtension(file) == ".png")
                asset = new Sprite();
            else if (typeof(ScriptableObject).IsAssignableFrom(typeof(T)))
                asset = (Object)JsonConvert.DeserializeObject(File.ReadAllText(file), typeof(T));
            else
                asset = new TextAsset(File.ReadAllText(file));
            asset.name = path;
            return asset as T;
        }
    }

    /// <summary>
    /// An HTTP GET that finishes in the background; a coroutine may yield it.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient();
        readonly Task<string> task;

        public WWW(string url)
        {
            task = client.GetStringAsync(url);
        }

        public bool isDone { get { return task.IsCompleted; } }
        public string text { get { return task.IsCompletedSuccessfully ? task.Result : string.Empty; } }
        public string error { get { return task.IsFaulted ? task.Exception.InnerException.Message : task.IsCanceled ? "cancelled" : null; } }
    }
}
