// Stand-in for the Unity engine: objects, components and behaviours. Written from the callers in
// src/; Engine.cs sends the messages.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        internal bool destroyed;

        // As in Unity, a destroyed object equals null and tests false.
        static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        /// <summary>
        /// Equals is plain reference equality, so a destroyed object's Equals(null) is false here,
        /// unlike Unity, whose Equals agrees with ==.
        /// </summary>
        public override bool Equals(object other) => ReferenceEquals(this, other);
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>Carried out at the end of the frame.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) Engine.toDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            if (target is GameObject gameObject) gameObject.kept = true;
        }

        public static T FindObjectOfType<T>() where T : Object => Engine.Components<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        public bool activeSelf { get; private set; } = true;
        internal bool kept;
        internal readonly List<Component> components = new List<Component>();

        public GameObject(string name)
        {
            this.name = name;
            // The Transform is not put in components, so GetComponent<Transform>() returns null
            // here, whereas Unity returns the object's transform.
            transform = new Transform { gameObject = this };
            Engine.objects.Add(this);
        }

        internal bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        /// <summary>Prints a line when the object is shown or hidden.</summary>
        public void SetActive(bool value)
        {
            if (activeSelf != value) System.Console.WriteLine((value ? "[shown] " : "[hidden] ") + name);
            activeSelf = value;
            // As in Unity, behaviours added while the object was inactive wake when it becomes active.
            if (activeInHierarchy) Engine.Awaken(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            T component = new T { gameObject = this };
            components.Add(component);
            Engine.Added(component);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        public static GameObject FindGameObjectWithTag(string tag) => Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>Itself first, then its active children, depth first.</summary>
        public T GetComponentInChildren<T>() => InChildren<T>(gameObject);

        static T InChildren<T>(GameObject g)
        {
            if (!g.activeInHierarchy) return default;
            T found = g.GetComponent<T>();
            return found != null ? found : g.transform.children.Select(c => InChildren<T>(c.gameObject)).FirstOrDefault(c => c != null);
        }

        public bool TryGetComponent<T>(out T component)
        {
            component = GetComponent<T>();
            return component != null;
        }

        public bool CompareTag(string tag) => gameObject.tag == tag;
    }

    /// <summary>A parent only groups its children; each keeps its own world position.</summary>
    public class Transform : Component
    {
        public Vector3 position { get; set; }
        internal Transform parent;
        internal readonly List<Transform> children = new List<Transform>();

        public void SetParent(Transform parent)
        {
            this.parent?.children.Remove(this);
            this.parent = parent;
            parent?.children.Add(this);
        }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        static readonly Dictionary<(System.Type, string), MethodInfo> messages = new Dictionary<(System.Type, string), MethodInfo>();

        public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine);

        /// <summary>Calls the method of that name at any access level, if the script has one.</summary>
        internal void Send(string message, params object[] args)
        {
            var key = (GetType(), message);
            if (!messages.TryGetValue(key, out MethodInfo method))
                messages[key] = method = GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // A message method must take exactly the arguments sent: an OnTriggerEnter2D declared
            // without its Collider2D parameter throws TargetParameterCountException here, whereas
            // Unity calls it.
            method?.Invoke(this, args);
        }
    }

    public sealed class Coroutine
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal int wakeFrame;
        internal double wakeTime;
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
