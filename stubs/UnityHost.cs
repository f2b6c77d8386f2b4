// Stand-in for the Unity engine's player loop, which the example and the tests drive: Engine
// registers scene builders, loads scenes and runs fixed 1/50 s frames that call the scripts'
// Awake, OnEnable, Start, FixedUpdate, Update and OnDisable, their coroutines, the physics step
// and the deferred Destroy and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GooglePlayGames;
using Immersv;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        public const float Step = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
        internal static event Action FrameStarting;
        static readonly Dictionary<int, Action> builders = new Dictionary<int, Action>();
        internal static int activeScene, pendingScene = -1, pendingAsync = -1;
        static AsyncOperation pendingOperation;

        /// <summary>What the host holds: mouse button 0, which is also the button "Fire1".</summary>
        public static bool Held;

        /// <summary>The scene's objects, prefabs left out.</summary>
        public static IEnumerable<GameObject> Live => objects.Where(g => !g.destroyed && !g.transform.root.gameObject.prefab).ToArray();

        public static void Register(int buildIndex, Action build) => builders[buildIndex] = build;

        /// <summary>Marks an object the builder made as a prefab: it is only copied, never run.</summary>
        public static T Prefab<T>(T obj) where T : Component
        {
            obj.gameObject.prefab = true;
            return obj;
        }

        /// <summary>Sets a field as a scene file would, private [SerializeField] ones too.</summary>
        public static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>Forgets every object, the time, PlayerPrefs and the stand-ins' state.</summary>
        public static void Reset()
        {
            foreach (GameObject g in objects) g.OnDestroyed();
            objects.Clear();
            destroyQueue.Clear();
            pendingScene = pendingAsync = -1;
            Held = false;
            Input.Reset();
            Time.Reset();
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Path = null;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            GvrViewer.Instance.Triggered = false;
            FrameStarting = null;
            ImmersvSDK.Reset();
            PlayGamesPlatform.Instance = new PlayGamesPlatform();
        }

        /// <summary>Destroys all that is not kept and builds and wakes the scene.</summary>
        public static void Load(int buildIndex)
        {
            foreach (GameObject g in Live.Where(g => !g.transform.root.gameObject.kept)) Kill(g);
            objects.RemoveAll(g => g.destroyed || g.transform.root.gameObject.prefab);
            activeScene = buildIndex;
            builders[buildIndex]();
            foreach (GameObject g in Live) Wake(g);
        }

        public static void Run(float seconds)
        {
            for (int i = 0, n = (int)Math.Round(seconds / Step); i < n; i++) Frame();
        }

        public static void Frame()
        {
            Time.Advance();
            Input.Advance(Held);
            Action starting = FrameStarting;
            FrameStarting = null;
            starting?.Invoke();

            GameObject[] live = Live.ToArray();
            ForEachScript(live, "FixedUpdate");
            foreach (Rigidbody body in live.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Rigidbody>()).Where(b => b != null && !b.isKinematic))
            {
                if (body.useGravity) body.velocity = body.velocity + new Vector3(0, -9.81f, 0) * Time.deltaTime;
                body.transform.position = body.transform.position + body.velocity * Time.deltaTime;
            }
            ForEachScript(live, "Update");
            foreach (MonoBehaviour s in Scripts(live))
                foreach (Coroutine c in s.coroutines.ToArray())
                    if (c.Ready && s.coroutines.Contains(c)) c.Step(s);

            foreach (var entry in destroyQueue.Where(e => e.at <= Time.time).ToArray())
            {
                destroyQueue.Remove(entry);
                if (entry.obj.destroyed) continue;
                if (entry.obj is GameObject g) Kill(g);
                else if (entry.obj is Component c) { c.gameObject.components.Remove(c); c.OnDestroyed(); }
            }
            objects.RemoveAll(g => g.destroyed);
            GvrViewer.Instance.Triggered = false;
            if (pendingAsync >= 0) { pendingScene = pendingAsync; pendingAsync = -1; }
            else if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                Load(index);
                if (pendingOperation != null) pendingOperation.isDone = true;
                pendingOperation = null;
            }
        }

        internal static void LoadLater(int index, AsyncOperation operation)
        {
            if (operation == null) pendingScene = index;
            else { pendingAsync = index; pendingOperation = operation; }
        }

        internal static void AtNextFrame(Action action) => FrameStarting += action;

        static IEnumerable<MonoBehaviour> Scripts(IEnumerable<GameObject> live) =>
            live.Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<MonoBehaviour>().ToArray()).Where(s => !s.destroyed);

        static void ForEachScript(GameObject[] live, string message)
        {
            foreach (MonoBehaviour s in Scripts(live))
            {
                if (!s.gameObject.activeInHierarchy || s.destroyed) continue;
                if (!s.started) { s.started = true; s.Send("Start"); }
                s.Send(message);
            }
        }

        // Awake and OnEnable for the scripts of an object and its children that have become active.
        internal static void Wake(GameObject g)
        {
            if (!g.activeInHierarchy || g.transform.root.gameObject.prefab) return;
            foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!s.awoken) { s.awoken = true; s.Send("Awake"); }
                if (!s.onEnabled && !s.destroyed && g.activeInHierarchy) { s.onEnabled = true; s.Send("OnEnable"); }
            }
            foreach (Transform child in g.transform.children.ToArray()) Wake(child.gameObject);
        }

        // OnDisable for the scripts of an object and its children that are active, and their
        // coroutines stop.
        internal static void Disable(GameObject g)
        {
            if (!g.activeInHierarchy) return;
            foreach (MonoBehaviour s in g.components.OfType<MonoBehaviour>().ToArray())
            {
                s.coroutines.Clear();
                if (s.onEnabled) { s.onEnabled = false; s.Send("OnDisable"); }
            }
            foreach (Transform child in g.transform.children.ToArray()) Disable(child.gameObject);
        }

        static void Kill(GameObject g)
        {
            if (g.destroyed) return;
            Disable(g);
            g.OnDestroyed();
        }
    }
}
