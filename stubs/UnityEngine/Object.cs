// A plain stand-in for the Unity engine (namespace UnityEngine), not the engine itself: objects,
// components, transforms and coroutines, only as far as the scripts in src/ use them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        /// <summary>
        /// Each object has its own name field here, so a component's name stays null, while Unity's
        /// Component.name returns its GameObject's name.
        /// </summary>
        public string name;
        internal bool destroyed;

        // As in Unity, a destroyed object compares equal to null and reads as false.
        public static bool operator ==(Object a, Object b) => Alive(a) ? ReferenceEquals(a, b) : !Alive(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => Alive(o);
        public override bool Equals(object o) => base.Equals(o);
        public override int GetHashCode() => base.GetHashCode();
        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
        internal Object Shallow() => (Object)MemberwiseClone();

        public static T Instantiate<T>(T original) where T : Object => Host.Copy(original);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Host.Copy(original);
            Transform t = (copy as GameObject)?.transform ?? ((Component)(Object)copy).transform;
            // Position and rotation are set after Copy has already sent Awake, so Awake sees the
            // original's place; Unity places the copy before its Awake runs.
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// Destroy and DestroyImmediate act only on a GameObject here and leave a component passed
        /// to them in place; Unity removes that component.
        /// </summary>
        public static void Destroy(Object o) => Host.doomed.Add(o);
        public static void DestroyImmediate(Object o) => Host.Remove(o);
        public static void DontDestroyOnLoad(Object o) => (o as GameObject ?? ((Component)o).gameObject).kept = true;
        public static T FindObjectOfType<T>() where T : Object => Host.Live<T>().FirstOrDefault();
    }

    public sealed class GameObject : Object
    {
        public string tag = "Untagged";
        public Transform transform;
        internal List<Component> components = new List<Component>();
        internal bool inScene, kept;
        public bool activeSelf { get; private set; } = true;

        public GameObject(string name = "New Game Object")
        {
            this.name = name;
            AddComponent<Transform>();
            Host.Register(this);
        }

        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            // Only Awake can follow here; Unity also sends OnEnable or OnDisable to the object's
            // enabled behaviours when its active state changes.
            activeSelf = value;
            Host.Wake(this);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var c = new T { gameObject = this };
            // A RectTransform takes the place of the Transform, as on a UI object.
            if (c is Transform t)
            {
                components.Remove(transform);
                transform = t;
            }
            components.Add(c);
            Host.Wake(this);
            return c;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Tree(includeInactive).SelectMany(g => g.components.OfType<T>()).ToArray();

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T c)
                    return c;
            return default;
        }

        internal IEnumerable<GameObject> Tree(bool includeInactive)
        {
            if (!includeInactive && !activeInHierarchy)
                yield break;
            yield return this;
            foreach (var child in transform.children.ToArray())
                foreach (var g in child.gameObject.Tree(includeInactive))
                    yield return g;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;
        internal bool awoken, started;

        public Transform transform => gameObject.transform;
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public T GetComponentInParent<T>() => gameObject.GetComponentInParent<T>();
        internal virtual void Fresh() => awoken = started = false;
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal List<Routine> routines = new List<Routine>();

        // Runs the routine up to its first yield now, then once a frame after Update.
        public void StartCoroutine(IEnumerator routine)
        {
            var r = new Routine { e = routine, frame = Time.frameCount };
            if (r.Next())
                routines.Add(r);
        }

        /// <summary>
        /// The name is matched against each running routine's enumerator type, so coroutines
        /// started from an IEnumerator stop too; Unity's string overload stops only coroutines
        /// started with that same string.
        /// </summary>
        public void StopCoroutine(string methodName) => routines.RemoveAll(r => r.e.GetType().Name.StartsWith("<" + methodName + ">"));
        public static void print(object message) => Debug.Log(message);

        internal override void Fresh()
        {
            base.Fresh();
            routines = new List<Routine>();
        }
    }

    internal class Routine
    {
        internal IEnumerator e;
        internal float until;
        internal int frame;

        internal bool Next()
        {
            try
            {
                if (!e.MoveNext())
                    return false;
            }
            catch (Exception ex)
            {
                Host.LogException(ex);
                return false;
            }
            until = e.Current is WaitForSeconds w ? Time.time + w.seconds : 0;
            return true;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion rotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;
        internal Transform _parent;
        internal List<Transform> children = new List<Transform>();

        public Vector3 position
        {
            // Only the parent's position is added, and its rotation and scale are ignored; in
            // Unity a child's world position also turns and scales with its parent.
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }

        // Keeps the world position, as Unity's parent setter does.
        public Transform parent
        {
            get => _parent;
            set
            {
                Vector3 p = position;
                _parent?.children.Remove(this);
                _parent = value;
                value?.children.Add(this);
                position = p;
            }
        }

        internal override void Fresh()
        {
            base.Fresh();
            children = new List<Transform>();
        }
    }

    public class RectTransform : Transform
    {
    }
}
