// Stand-in for Unity's engine: objects, components, the transform hierarchy and behaviours.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        public virtual string name { get; set; }
        internal bool destroyed;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        public static implicit operator bool(Object o) => Alive(o);
        public static bool operator ==(Object a, Object b) => Alive(a) || Alive(b) ? ReferenceEquals(a, b) : true;
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object o) => o is Object other && this == other;
        public override int GetHashCode() => base.GetHashCode();

        /// <summary>
        /// Destroys at once, not at the end of the frame as Unity does, and a component passed
        /// alone is left in place, where Unity removes it.
        /// </summary>
        public static void Destroy(Object obj)
        {
            if (obj is GameObject g) g.Kill();
        }
        public static T FindObjectOfType<T>() where T : class =>
            Engine.objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        public Transform transform { get; }
        public string tag = "Untagged";
        public int layer;
        public bool activeSelf { get; private set; } = true;
        public bool activeInHierarchy => activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name)
        {
            this.name = name;
            transform = new Transform();
            Attach(transform);
            Engine.objects.Add(this);
        }

        /// <summary>
        /// A name containing '/' is matched whole here, not walked as a path as in Unity.
        /// </summary>
        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy);

        void Attach(Component c)
        {
            c.gameObject = this;
            components.Add(c);
        }
        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T();
            Attach(c);
            if (!Engine.loading && activeInHierarchy && c is MonoBehaviour b) Engine.Awake(b);
            return c;
        }
        public T GetComponent<T>() where T : class => components.OfType<T>().FirstOrDefault();
        public T GetComponentInParent<T>() where T : class => transform.GetComponentInParent<T>();
        public T[] GetComponentsInChildren<T>() where T : class => transform.GetComponentsInChildren<T>();

        /// <summary>
        /// No OnEnable or OnDisable is sent here, as Unity would send; activating only wakes
        /// behaviours not yet awoken.
        /// </summary>
        public void SetActive(bool value)
        {
            activeSelf = value;
            if (value && activeInHierarchy && !Engine.loading) Engine.AwakeTree(this);
        }

        internal void Kill()
        {
            if (destroyed) return;
            foreach (Transform child in transform.children.ToArray()) child.gameObject.Kill();
            foreach (var b in components.OfType<MonoBehaviour>()) if (b.awoken) Engine.Send(b, "OnDestroy");
            destroyed = true;
            foreach (var c in components) c.destroyed = true;
            if (transform.parent) transform.parent.children.Remove(transform);
            Engine.objects.Remove(this);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() where T : class => gameObject.GetComponent<T>();
        public T GetComponentInParent<T>() where T : class
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return null;
        }
        // Active objects only, this one first, then its children depth first.
        public T[] GetComponentsInChildren<T>() where T : class => Tree(transform).SelectMany(g => g.components).OfType<T>().ToArray();
        public T GetComponentInChildren<T>() where T : class => GetComponentsInChildren<T>().FirstOrDefault();
        static IEnumerable<GameObject> Tree(Transform t) =>
            t.gameObject.activeInHierarchy ? t.children.SelectMany(Tree).Prepend(t.gameObject) : Enumerable.Empty<GameObject>();
    }

    public enum Space { World, Self }

    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position;
                Quaternion r = rotation;
                if (_parent != null) _parent.children.Remove(this);
                _parent = value;
                if (value != null) value.children.Add(this);
                position = p;
                rotation = r;
            }
        }
        public Transform root => _parent == null ? this : _parent.root;
        public int childCount => children.Count;
        public Transform GetChild(int i) => children[i];
        /// <summary>
        /// Direct children only; Unity's Find also takes a path such as "a/b".
        /// </summary>
        public Transform Find(string n) => children.FirstOrDefault(c => c.name == n);

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.TransformPoint(localPosition);
            set => localPosition = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
        }
        public Quaternion rotation
        {
            get => _parent == null ? localRotation : _parent.rotation * localRotation;
            set => localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward => rotation * Vector3.forward;
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        /// <summary>
        /// No scale is kept, so unlike Unity, points are only rotated and moved.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
        public Vector3 TransformVector(Vector3 v) => rotation * v;
        public Vector3 InverseTransformVector(Vector3 v) => Quaternion.Inverse(rotation) * v;
        public void Rotate(Vector3 axis, float angle, Space relativeTo) =>
            rotation = Quaternion.AngleAxis(angle, relativeTo == Space.World ? axis : TransformVector(axis)) * rotation;
        public void LookAt(Transform target) => rotation = Quaternion.LookRotation(target.position - position, Vector3.up);
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;
        internal readonly List<Coroutine> coroutines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            var c = new Coroutine { routine = routine };
            coroutines.Add(c);
            Engine.Resume(c);
            return c;
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal float until;
        internal bool done;
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class ContextMenu : System.Attribute
    {
        public ContextMenu(string itemName) { }
    }

    public class SerializeField : System.Attribute { }
}
