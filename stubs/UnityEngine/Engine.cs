// A plain stand-in for the Unity engine (UnityEngine): the host's frame loop, scenes, time, input,
// player prefs and the application. Engine is the host's side, which the example drives; the rest are
// the engine's members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<(GameObject go, float time)> destroys = new List<(GameObject, float)>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Queue<(SendOrPostCallback callback, object state)> posted = new Queue<(SendOrPostCallback, object)>();
        static readonly SynchronizationContext mainLoop = new FrameContext();
        static (string name, Action build)[] scenes;
        static int? pendingScene;
        internal static int activeScene;

        /// <summary>Starts the engine afresh, as a new run of the program, with the scenes in build order.</summary>
        public static void Boot(params (string name, Action build)[] buildOrder)
        {
            foreach (GameObject go in objects.ToList()) Kill(go);
            objects.Clear();
            destroys.Clear();
            assets.Clear();
            posted.Clear();
            down.Clear();
            up.Clear();
            Physics2D.ignored.Clear();
            PlayerPrefs.values.Clear();
            Time.time = 0;
            Time.timeScale = 1;
            Application.identifier = "com.unity.standin";
            scenes = buildOrder;
            pendingScene = null;
        }

        /// <summary>Registers a prefab for Resources.Load; it stays out of the scene.</summary>
        public static void AddAsset(string name, GameObject prefab)
        {
            prefab.asset = true;
            assets[name] = prefab;
        }

        /// <summary>An object of the scene by name, active or not.</summary>
        public static GameObject Find(string name) => objects.Find(o => o.InScene && o.name == name);

        public static void Press(KeyCode key) => down.Add(key);
        public static void Release(KeyCode key) => up.Add(key);

        public static void Tap(GameObject go) => Send(go, "OnMouseDown");

        public static void Trigger(GameObject a, GameObject b, bool enter)
        {
            string message = enter ? "OnTriggerEnter2D" : "OnTriggerExit2D";
            if (!Touching(a, b)) return;
            Send(a, message, b.GetComponent<Collider2D>());
            Send(b, message, a.GetComponent<Collider2D>());
        }

        public static void Collide(GameObject a, GameObject b)
        {
            if (!Touching(a, b)) return;
            Send(a, "OnCollisionEnter2D", new Collision2D(b));
            Send(b, "OnCollisionEnter2D", new Collision2D(a));
        }

        static bool Touching(GameObject a, GameObject b) =>
            a.activeInHierarchy && b.activeInHierarchy && !Physics2D.Ignored(a.layer, b.layer);

        static void Send(GameObject go, string message, params object[] args)
        {
            if (!go.activeInHierarchy) return;
            foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>()) script.Call(message, args);
        }

        internal static void RequestScene(int index, string name)
        {
            if (index < 0 || index >= scenes.Length) Console.WriteLine("scene not in the build: " + name);
            else pendingScene = index;
        }

        internal static int SceneIndex(string name) => Array.FindIndex(scenes, s => s.name == name);

        /// <summary>
        /// One frame, on the main loop's context: a scene asked for in the last frame loads; what was posted runs; Start once, then
        /// FixedUpdate (while time runs), Update and LateUpdate on the enabled scripts of active objects;
        /// due destroys; keys pressed for this frame are let go.
        /// </summary>
        public static void Frame()
        {
            SynchronizationContext.SetSynchronizationContext(mainLoop);
            if (pendingScene is int index)
            {
                pendingScene = null;
                foreach (GameObject go in objects.ToList()) if (go.transform.parent == null && !go.keep && go.InScene) Kill(go);
                activeScene = index;
                Console.WriteLine("scene: " + scenes[index].name);
                scenes[index].build();
            }
            Time.time += Time.deltaTime;
            while (posted.Count > 0)
            {
                var (callback, state) = posted.Dequeue();
                try { callback(state); }
                catch (Exception e) { Log(e); }
            }
            List<MonoBehaviour> scripts = objects.Where(o => o.Live)
                .SelectMany(o => o.GetComponents<MonoBehaviour>()).ToList();
            foreach (MonoBehaviour s in scripts) if (Runs(s)) s.StartOnce();
            if (Time.timeScale > 0) foreach (MonoBehaviour s in scripts) if (Runs(s)) s.Call("FixedUpdate");
            foreach (MonoBehaviour s in scripts) if (Runs(s)) s.Call("Update");
            foreach (MonoBehaviour s in scripts) if (Runs(s)) s.Call("LateUpdate");
            foreach (var due in destroys.Where(d => d.time <= Time.time).ToList())
            {
                destroys.Remove(due);
                Kill(due.go);
            }
            down.Clear();
            up.Clear();
        }

        static bool Runs(MonoBehaviour s) => s.enabled && s.gameObject.Live;

        /// <summary>Prints what a script threw, as the engine's console logs it, and goes on.</summary>
        public static void Log(Exception e) => Console.WriteLine(e.GetType().Name + ": " + e.Message);

        static void Kill(GameObject go)
        {
            go.destroyed = true;
            foreach (Component c in go.components) c.destroyed = true;
            foreach (Transform child in go.transform.children.ToList()) Kill(child.gameObject);
            go.transform.parent = null;
            objects.Remove(go);
        }

        /// <summary>A copy of an object with its children and components, not yet awake.</summary>
        internal static GameObject Copy(GameObject original, Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? original.name + "(Clone)" : original.name)
            {
                tag = original.tag, layer = original.layer, active = original.active
            };
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            foreach (Component c in original.components.Where(c => !(c is Transform)))
            {
                Component clone = c.Clone();
                clone.gameObject = copy;
                copy.components.Add(clone);
            }
            foreach (Transform child in original.transform.children) Copy(child.gameObject, copy.transform);
            return copy;
        }

        /// <summary>Runs what is posted to it (answers from the network) at the start of the next frame.</summary>
        sealed class FrameContext : SynchronizationContext
        {
            public override void Post(SendOrPostCallback d, object state) => posted.Enqueue((d, state));
        }
    }

    public static class Time
    {
        public static float timeScale = 1;
        public static float deltaTime => 0.02f * timeScale;
        public static float time { get; internal set; }
    }

    public enum KeyCode { Space, LeftArrow, RightArrow }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode key) => Engine.down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => Engine.up.Contains(key);
    }

    public static class PlayerPrefs
    {
        internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
        public static int GetInt(string key) => values.TryGetValue(key, out int value) ? value : 0;
        public static void SetInt(string key, int value) => values[key] = value;
    }

    public static class Application
    {
        public static string identifier { get; set; }
        public static void OpenURL(string url) => Console.WriteLine("open: " + url);
    }

    public static class Resources
    {
        public static Object Load(string path) => Engine.assets.TryGetValue(path, out Object asset) ? asset : null;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public int buildIndex { get; internal set; }
    }

    public static class SceneManager
    {
        /// <summary>Loads the scene after the current frame.</summary>
        public static void LoadScene(string sceneName) => Engine.RequestScene(Engine.SceneIndex(sceneName), sceneName);
        public static void LoadScene(int sceneBuildIndex) => Engine.RequestScene(sceneBuildIndex, sceneBuildIndex.ToString());
        public static Scene GetActiveScene() => new Scene { buildIndex = Engine.activeScene };
    }
}
