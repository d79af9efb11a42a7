// A plain stand-in for the Unity engine (UnityEngine): objects, components and the scripts' life cycle.
// Only the members that the game's scripts and the example call; it simulates no physics and no
// animation.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        /// <summary>Removes a GameObject, with its children, at the end of the frame t seconds of game time from now.</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj is GameObject go) Engine.destroys.Add((go, Time.time + t));
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return Instantiate(original, ((GameObject)(Object)original).transform.position, Quaternion.identity);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            GameObject copy = Engine.Copy((GameObject)(Object)original, null);
            copy.transform.position = position;
            copy.Wake();
            return (T)(Object)copy;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            ((GameObject)target).keep = true;
        }

        // As in the engine, a destroyed object equals null.
        static bool Gone(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Gone(a) && Gone(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, asset, keep;

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        internal bool InScene => !destroyed && !transform.root.gameObject.asset;
        /// <summary>Active in the loaded scene: what the engine updates, finds and sends messages to.</summary>
        internal bool Live => InScene && activeInHierarchy;

        public void SetActive(bool value)
        {
            active = value;
            Wake();
        }

        /// <summary>Awakes the scripts of an active object of the scene, and of its children, that have not woken.</summary>
        internal void Wake()
        {
            if (!Live) return;
            foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList()) script.Wake();
            foreach (Transform child in transform.children.ToList()) child.gameObject.Wake();
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.OfType<T>().ToArray();

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            if (component is MonoBehaviour script && Live) script.Wake();
            return component;
        }

        public static GameObject Find(string name) => Engine.objects.Find(o => o.Live && o.name == name);
        public static GameObject FindWithTag(string tag) => Engine.objects.Find(o => o.Live && o.tag == tag);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        bool awoken, started;

        public static void print(object message) => Console.WriteLine(message);

        internal void Wake()
        {
            if (awoken) return;
            awoken = true;
            Call("Awake");
        }

        internal void StartOnce()
        {
            if (started) return;
            Wake();
            started = true;
            Call("Start");
        }

        /// <summary>Calls the script's message method of that name, if it has one; what it throws is printed, as the engine logs it.</summary>
        internal void Call(string method, params object[] args)
        {
            MethodInfo m = GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            if (m == null) return;
            try { m.Invoke(this, args); }
            catch (TargetInvocationException e) { Engine.Log(e.InnerException); }
        }
    }

    public class Transform : Component
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);

        /// <summary>World position: a child keeps its offset from its parent.</summary>
        public Vector3 position
        {
            get => parentTransform == null ? localPosition : parentTransform.position + localPosition;
            set => localPosition = parentTransform == null ? value : value - parentTransform.position;
        }

        /// <summary>Setting the parent keeps the world position.</summary>
        public Transform parent
        {
            get => parentTransform;
            set
            {
                Vector3 world = position;
                parentTransform?.children.Remove(this);
                parentTransform = value;
                value?.children.Add(this);
                position = world;
            }
        }

        internal Transform root => parentTransform == null ? this : parentTransform.root;
        public Transform GetChild(int index) => children[index];
    }
}
