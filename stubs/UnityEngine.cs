// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component,
// Transform, MonoBehaviour and coroutines), with only the members the game's scripts use. Engine
// (in UnityHost.cs) runs the frames that call the scripts' messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class Object
    {
        public string name;
        internal bool destroyed;

        // Destroyed objects compare equal to null, as in Unity.
        public static bool operator ==(Object a, Object b) =>
            (a is null || a.destroyed) ? (b is null || b.destroyed) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !(o == null);
        /// <summary>
        /// Equals is plain reference equality, so a destroyed object's Equals(null) is false here;
        /// in Unity it is true, as with ==.
        /// </summary>
        public override bool Equals(object o) => ReferenceEquals(this, o);
        public override int GetHashCode() => base.GetHashCode();

        public static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = GameObjectOf(original);
            GameObject copy = source.Copy(null);
            Engine.Wake(copy);
            if (original is GameObject) return copy as T;
            return copy.components[source.components.IndexOf(original as Component)] as T;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = GameObjectOf(copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static void Destroy(Object obj, float t = 0f) => Engine.destroyQueue.Add((obj, Time.time + t));

        public static void DontDestroyOnLoad(Object target) => GameObjectOf(target).transform.root.gameObject.kept = true;

        static GameObject GameObjectOf(Object obj) => obj as GameObject ?? ((Component)obj).gameObject;

        public static Object[] FindObjectsOfType(Type type) =>
            Engine.Live.Where(g => g.activeInHierarchy).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();

        internal virtual void OnDestroyed() => destroyed = true;
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool activeSelfValue = true, kept, prefab;

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public bool activeSelf => activeSelfValue;
        public bool activeInHierarchy => !destroyed && activeSelfValue && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfValue) return;
            if (!value) Engine.Disable(this);
            activeSelfValue = value;
            if (value) Engine.Wake(this);
        }

        /// <summary>
        /// The component is only attached: no Awake or OnEnable runs here, unlike Unity, which
        /// calls Awake at once when a component is added to an active object.
        /// </summary>
        public T AddComponent<T>() where T : Component, new()
        {
            T c = new T();
            c.gameObject = this;
            components.Add(c);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        /// <summary>
        /// A tag that no object uses gives null, and so does one never defined, which in Unity
        /// throws.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.Live.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        // A copy of this object, its components' field values and its children, kept out of any
        // prefab list.
        internal GameObject Copy(Transform parent)
        {
            GameObject copy = new GameObject(parent == null ? name + "(Clone)" : name) { tag = tag, activeSelfValue = activeSelfValue };
            copy.components.Clear();
            foreach (Component c in components) copy.components.Add(c.CloneTo(copy));
            copy.transform = copy.GetComponent<Transform>();
            if (parent != null) copy.transform.SetParentLocal(parent);
            foreach (Transform child in transform.children) child.gameObject.Copy(copy.transform);
            return copy;
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            foreach (Component c in components) c.OnDestroyed();
            foreach (Transform child in transform.children.ToArray()) child.gameObject.OnDestroyed();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        public Transform transform => gameObject.transform;
        public new string name { get => gameObject.name; set => gameObject.name = value; }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();

        /// <summary>
        /// MemberwiseClone shares arrays and lists with the original and leaves references to the
        /// original's children pointing there. Unity's Instantiate instead gives the copy its own
        /// arrays and lists and points such references at the copy's children.
        /// </summary>
        internal virtual Component CloneTo(GameObject owner)
        {
            Component c = (Component)MemberwiseClone();
            c.gameObject = owner;
            return c;
        }
    }

    public class Behaviour : Component { }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, onEnabled, started;
        internal List<Coroutine> coroutines = new List<Coroutine>();

        internal override Component CloneTo(GameObject owner)
        {
            MonoBehaviour c = (MonoBehaviour)base.CloneTo(owner);
            c.awoken = c.onEnabled = c.started = false;
            c.coroutines = new List<Coroutine>();
            return c;
        }

        // Calls a message such as "Update" when the script declares it.
        internal void Send(string message) =>
            GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, Type.EmptyTypes)?.Invoke(this, null);

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            Coroutine c = new Coroutine { routine = (IEnumerator)m.Invoke(this, null) };
            coroutines.Add(c);
            c.Step(this);
            return c;
        }

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            coroutines.Clear();
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal object waitingFor;
        internal float resumeAt;

        internal bool Ready => waitingFor switch
        {
            WaitForSeconds _ => Time.time >= resumeAt,
            AsyncOperation op => op.isDone,
            _ => true,
        };

        // Runs to the next yield; a coroutine stopped meanwhile is dropped.
        internal void Step(MonoBehaviour owner)
        {
            if (!routine.MoveNext() || !owner.coroutines.Contains(this)) { owner.coroutines.Remove(this); return; }
            waitingFor = routine.Current;
            if (waitingFor is WaitForSeconds w) resumeAt = Time.time + w.seconds;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation
    {
        public bool isDone { get; internal set; }
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        Transform parentValue;
        internal List<Transform> children = new List<Transform>();

        internal override Component CloneTo(GameObject owner)
        {
            Transform t = (Transform)base.CloneTo(owner);
            t.parentValue = null;
            t.children = new List<Transform>();
            return t;
        }

        public Vector3 position
        {
            get => parentValue == null ? localPosition : parentValue.position + parentValue.rotation * localPosition;
            set => localPosition = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * (value - parentValue.position);
        }

        public Quaternion rotation
        {
            get => parentValue == null ? localRotation : parentValue.rotation * localRotation;
            set => localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value;
        }

        // Setting the parent keeps the world position and rotation.
        public Transform parent
        {
            get => parentValue;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                SetParentLocal(value);
                position = p;
                rotation = r;
            }
        }

        internal void SetParentLocal(Transform value)
        {
            parentValue?.children.Remove(this);
            parentValue = value;
            value?.children.Add(this);
        }

        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
        public Transform root => parentValue == null ? this : parentValue.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void LookAt(Vector3 worldPosition) => rotation = Quaternion.LookRotation(worldPosition - position);
        public void Rotate(Vector3 eulers) => localRotation = localRotation * Quaternion.Euler(eulers);

        internal override void OnDestroyed()
        {
            base.OnDestroyed();
            if (parentValue != null && !parentValue.destroyed) parentValue.children.Remove(this);
        }
    }
}
