// Stand-in for the Unity player loop, and for Time, Screen, Input, Debug and the coroutine types.
// Engine is the host's handle: it registers scenes and assets, and Step runs one frame:
// Start, Update, coroutines, agents, LateUpdate, triggers, visibility, the messages queued from
// the Android side, the destroys, and a pending scene load. An exception in a message is logged
// and the frame goes on, as in Unity.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();
        private static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        private static readonly Dictionary<(Type, string), MethodInfo> messageCache = new Dictionary<(Type, string), MethodInfo>();
        private static readonly List<Routine> routines = new List<Routine>();
        private static readonly List<(GameObject go, float at)> destroys = new List<(GameObject, float)>();
        private static readonly List<(string go, string method, string text)> messages = new List<(string, string, string)>();
        private static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();
        private static readonly Dictionary<GameObject, bool> visible = new Dictionary<GameObject, bool>();
        private static string sceneToLoad;

        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
            public float until;
        }

        /// <summary>
        /// The objects in the scene, active or not.
        /// </summary>
        public static IReadOnlyList<GameObject> Objects => objects;

        public static void RegisterScene(string name, Action build) => scenes[name] = build;

        public static void RegisterAsset(string path, Object asset) => assets[path] = asset;

        /// <summary>
        /// An asset GameObject, kept out of the scene; Instantiate runs build.
        /// </summary>
        public static GameObject Prefab(string name, Func<GameObject> build) => new GameObject(name, build);

        /// <summary>
        /// The key counts as pressed during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key) => keysDown.Add(key);

        /// <summary>
        /// Calls method with text on the components of the named object, at the message step of
        /// the next frame; as UnitySendMessage does from the Android side.
        /// </summary>
        public static void SendMessage(string objectName, string method, string text) => messages.Add((objectName, method, text));

        /// <summary>
        /// Whether a point on the screen, in pixels, lies on it.
        /// </summary>
        public static bool IsOnScreen(Vector3 p)
        {
            return p.x >= 0 && p.x <= Screen.width && p.y >= 0 && p.y <= Screen.height;
        }

        internal static void LoadScene(string name)
        {
            if (!scenes.ContainsKey(name))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been added to the build settings");
                return;
            }
            sceneToLoad = name;
        }

        /// <summary>
        /// Empties the world, the kept objects too, without their OnDestroy.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                go.components.ForEach(c => c.destroyed = true);
            }
            objects.Clear();
            routines.Clear();
            destroys.Clear();
            messages.Clear();
            touching.Clear();
            visible.Clear();
            keysDown.Clear();
            sceneToLoad = null;
            SceneManager.Clear();
        }

        /// <summary>
        /// Unlike Unity's loop, no FixedUpdate or physics step runs here; a frame is only the steps
        /// called below, in this order.
        /// </summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime;
            // There is no Time.timeScale here, so unscaledDeltaTime always equals deltaTime; in
            // Unity deltaTime follows timeScale and the two differ whenever it is not 1.
            Time.unscaledDeltaTime = deltaTime;
            Time.time += deltaTime;
            List<(string go, string method, string text)> posted = messages.ToList();
            messages.Clear();

            List<MonoBehaviour> live = Live<MonoBehaviour>();
            foreach (MonoBehaviour b in live.Where(b => !b.started))
            {
                if (IsLive(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            live.ForEach(b => { if (b.started && IsLive(b)) Send(b, "Update"); });
            RunRoutines();
            foreach (NavMeshAgent agent in Live<NavMeshAgent>())
            {
                agent.Move(deltaTime);
            }
            live.ForEach(b => { if (b.started && IsLive(b)) Send(b, "LateUpdate"); });
            CheckTriggers();
            CheckVisibility();
            DeliverMessages(posted);
            DestroyDue();
            LoadPendingScene();
            keysDown.Clear();
        }

        private static bool IsLive(Behaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy;
        }

        private static List<T> Live<T>() where T : Behaviour
        {
            return objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<T>()).Where(IsLive).ToList();
        }

        /// <summary>
        /// The message method of that name on the most derived class that declares one, private
        /// ones too.
        /// </summary>
        internal static MethodInfo FindMessage(Type type, string name)
        {
            if (!messageCache.TryGetValue((type, name), out MethodInfo method))
            {
                for (Type t = type; method == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                        .FirstOrDefault(m => m.Name == name);
                }
                messageCache[(type, name)] = method;
            }
            return method;
        }

        private static void Send(MonoBehaviour target, string message, params object[] args)
        {
            MethodInfo method = FindMessage(target.GetType(), message);
            if (method == null)
            {
                return;
            }
            try
            {
                method.Invoke(target, method.GetParameters().Length == 0 ? null : args);
            }
            catch (TargetInvocationException ex)
            {
                Debug.LogError(ex.InnerException);
            }
        }

        private static void SendToAll(GameObject go, string message, params object[] args)
        {
            foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
            {
                Send(b, message, args);
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Routine routine = new Routine { owner = owner, body = body };
            if (Advance(routine))
            {
                routines.Add(routine);
            }
            return new Coroutine();
        }

        /// <summary>
        /// Runs the routine to its next yield; false once it has ended.
        /// </summary>
        private static bool Advance(Routine routine)
        {
            try
            {
                if (!routine.body.MoveNext())
                {
                    return false;
                }
            }
            catch (Exception ex)
            {
                Debug.LogError(ex);
                return false;
            }
            routine.frame = Time.frameCount;
            routine.until = routine.body.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0f;
            return true;
        }

        private static void RunRoutines()
        {
            foreach (Routine routine in routines.ToList())
            {
                if (routine.owner == null || !routine.owner.gameObject.activeInHierarchy)
                {
                    routines.Remove(routine);
                }
                else if (Time.frameCount > routine.frame && Time.time >= routine.until
                    && !(routine.body.Current is AsyncOperation op && !op.isDone) && !Advance(routine))
                {
                    routines.Remove(routine);
                }
            }
        }

        /// <summary>
        /// A trigger's box is its transform's scale around its position, height ignored; another
        /// collider is in it while that collider's position is.
        /// </summary>
        private static void CheckTriggers()
        {
            List<Collider> colliders = objects.Where(go => go.activeInHierarchy).SelectMany(go => go.components.OfType<Collider>()).ToList();
            foreach (Collider trigger in colliders.Where(c => c.isTrigger))
            {
                Vector3 size = trigger.transform.lossyScale;
                foreach (Collider other in colliders.Where(c => c.gameObject != trigger.gameObject))
                {
                    Vector3 d = other.transform.position - trigger.transform.position;
                    bool inside = Math.Abs(d.x) <= Math.Abs(size.x) / 2 && Math.Abs(d.z) <= Math.Abs(size.z) / 2;
                    if (inside && touching.Add((trigger, other)))
                    {
                        // Only the trigger's own object is sent the message. In Unity the other
                        // collider's object also gets OnTriggerEnter and OnTriggerExit, and one of
                        // the two objects needs a Rigidbody for any of these to fire.
                        SendToAll(trigger.gameObject, "OnTriggerEnter", other);
                    }
                    else if (!inside && touching.Remove((trigger, other)))
                    {
                        SendToAll(trigger.gameObject, "OnTriggerExit", other);
                    }
                }
            }
            touching.RemoveWhere(pair => pair.Item1 == null || pair.Item2 == null);
        }

        /// <summary>
        /// An object becomes visible when its point on the screen comes onto the screen, and
        /// invisible when it leaves.
        /// </summary>
        private static void CheckVisibility()
        {
            Camera camera = Camera.main;
            if (camera == null)
            {
                return;
            }
            foreach (GameObject go in objects.Where(go => go.activeInHierarchy).ToList())
            {
                if (!go.components.Any(c => c is MonoBehaviour
                    && (FindMessage(c.GetType(), "OnBecameVisible") != null || FindMessage(c.GetType(), "OnBecameInvisible") != null)))
                {
                    continue;
                }
                bool onScreen = IsOnScreen(camera.WorldToScreenPoint(go.transform.position));
                visible.TryGetValue(go, out bool was);
                if (onScreen != was)
                {
                    visible[go] = onScreen;
                    SendToAll(go, onScreen ? "OnBecameVisible" : "OnBecameInvisible");
                }
            }
        }

        private static void DeliverMessages(List<(string go, string method, string text)> posted)
        {
            foreach ((string name, string method, string text) in posted)
            {
                GameObject go = GameObject.Find(name);
                if (go == null)
                {
                    Debug.LogWarning("SendMessage: object " + name + " not found!");
                    continue;
                }
                SendToAll(go, method, text);
            }
        }

        internal static void Destroy(GameObject go, float delay)
        {
            destroys.Add((go, Time.time + delay));
        }

        private static void DestroyDue()
        {
            List<(GameObject go, float at)> due = destroys.Where(d => d.at <= Time.time).ToList();
            destroys.RemoveAll(d => d.at <= Time.time);
            due.ForEach(d => DestroyNow(d.go));
        }

        private static void DestroyNow(GameObject go)
        {
            if (go.destroyed)
            {
                return;
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                DestroyNow(child.gameObject);
            }
            // OnDestroy goes to every component, even on an object that was never active. Unity
            // calls OnDestroy only on objects that have been active.
            SendToAll(go, "OnDestroy");
            go.destroyed = true;
            go.components.ForEach(c => c.destroyed = true);
            go.transform.SetParent(null, false);
            objects.Remove(go);
            visible.Remove(go);
        }

        /// <summary>
        /// Destroys every root object that DontDestroyOnLoad does not keep, builds the scene, then
        /// raises sceneLoaded.
        /// </summary>
        private static void LoadPendingScene()
        {
            if (sceneToLoad == null)
            {
                return;
            }
            string name = sceneToLoad;
            sceneToLoad = null;
            foreach (GameObject go in objects.Where(go => go.transform.parent is null && !go.kept).ToList())
            {
                DestroyNow(go);
            }
            scenes[name]();
            SceneManager.Loaded(new Scene());
        }
    }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; }
        public static float time { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public static class Screen
    {
        /// <summary>
        /// Settable here, unlike Unity, where Screen.width and Screen.height are read-only and give
        /// the window's size in pixels.
        /// </summary>
        public static int width { get; set; } = 1080;
        public static int height { get; set; } = 1920;
    }

    public enum KeyCode
    {
        /// <summary>
        /// Only the letter keys, numbered from zero. Unity's KeyCode also has digits, arrows, mouse
        /// buttons and more, and there KeyCode.A is 97.
        /// </summary>
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.keysDown.Contains(key);
    }

    /// <summary>
    /// Writes to standard output.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) => System.Console.WriteLine(message);
        public static void LogWarning(object message) => System.Console.WriteLine("Warning: " + message);
        public static void LogError(object message) => System.Console.WriteLine("Error: " + message);
    }

    public sealed class Coroutine
    {
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public class AsyncOperation
    {
        public bool isDone { get; protected set; }
    }

    /// <summary>
    /// Done at once; a coroutine that yields it goes on in the next frame.
    /// </summary>
    public class ResourceRequest : AsyncOperation
    {
        public Object asset { get; }

        internal ResourceRequest(Object asset)
        {
            this.asset = asset;
            isDone = true;
        }
    }
}
