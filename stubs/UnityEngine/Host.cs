// A plain stand-in for the Unity engine: the part that the host (example/, tests/) drives in place
// of the engine's player loop: scenes, prefabs, copies, messages and the frame.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Host
    {
        // Builders of the scenes by name, as the scene files would hold them.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Object> doomed = new List<Object>();
        internal static string activeScene = "", nextScene;
        static bool building;
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

        public static IEnumerable<GameObject> Objects => objects.ToArray();

        public static void Reset()
        {
            foreach (var g in objects.ToArray())
                Remove(g);
            doomed.Clear();
            nextScene = null;
            Time.Reset();
            Input.Reset();
        }

        // Destroys what DontDestroyOnLoad does not keep, builds the scene, then wakes its objects.
        public static void Load(string name)
        {
            foreach (var g in objects.ToArray())
                if (!g.kept && g.transform.parent == null)
                    Remove(g);
            activeScene = name;
            int first = objects.Count;
            building = true;
            try { scenes[name](); }
            finally { building = false; }
            foreach (var g in objects.Skip(first).ToArray())
                Wake(g);
        }

        // Takes an object out of the scene: Instantiate copies it in, nothing else finds it.
        public static void Prefab(GameObject g)
        {
            foreach (var x in g.Tree(true))
            {
                x.inScene = false;
                objects.Remove(x);
            }
        }

        public static void Run(float seconds)
        {
            for (int i = Mathf.RoundToInt(seconds * 60); i > 0; i--)
                Step(1 / 60f);
        }

        public static void Step(float frameTime)
        {
            Time.Advance(frameTime);
            Input.BeginFrame();
            foreach (var c in Live<MonoBehaviour>())
                if (!c.started && Live(c))
                {
                    c.started = true;
                    Send(c, "Start");
                }
            // Physics moves once per frame by that frame's deltaTime and no FixedUpdate is sent;
            // Unity steps physics on a fixed timestep, possibly several times in one frame, and
            // calls FixedUpdate before each step.
            Physics2D.Step(Time.deltaTime);
            Physics.Step(Time.deltaTime);
            foreach (var c in Live<MonoBehaviour>())
                if (c.started && Live(c))
                    Send(c, "Update");
            foreach (var c in Live<MonoBehaviour>())
                foreach (var r in c.routines.ToArray())
                    if (Live(c) && c.routines.Contains(r) && r.frame != Time.frameCount && Time.time >= r.until && !r.Next())
                        c.routines.Remove(r);
            // Unity sends LateUpdate after Update and the coroutines; this loop has no such pass.
            while (doomed.Count > 0)
            {
                Remove(doomed[0]);
                doomed.RemoveAt(0);
            }
            if (nextScene != null)
            {
                string name = nextScene;
                nextScene = null;
                Load(name);
            }
            Input.EndFrame();
        }

        internal static void Register(GameObject g)
        {
            g.inScene = true;
            objects.Add(g);
        }

        internal static T[] Live<T>() => objects.ToArray().SelectMany(g => g.components.ToArray()).OfType<T>().Where(c => Live(c as Component)).ToArray();

        static bool Live(Component c) => !c.destroyed && c.gameObject.inScene && c.gameObject.activeInHierarchy && (!(c is Behaviour b) || b.enabled);

        // Awake, once, for each component of an active object in the scene, outside a scene build.
        internal static void Wake(GameObject g)
        {
            if (building || !g.inScene || !g.activeInHierarchy)
                return;
            foreach (var c in g.components.ToArray())
                if (!c.awoken)
                {
                    // Only Awake is sent; Unity also sends OnEnable to an enabled behaviour right
                    // after its Awake.
                    c.awoken = true;
                    Send(c, "Awake");
                }
            foreach (var t in g.transform.children.ToArray())
                Wake(t.gameObject);
        }

        internal static void Remove(Object o)
        {
            if (!(o is GameObject g) || g.destroyed)
                return;
            foreach (var t in g.transform.children.ToArray())
                Remove(t.gameObject);
            // Only OnDisable is sent; Unity also sends OnDestroy to the components of a destroyed
            // object.
            foreach (var c in g.components)
                if (c.awoken && Live(c))
                    Send(c, "OnDisable");
            foreach (var c in g.components)
                c.destroyed = true;
            g.destroyed = true;
            g.inScene = false;
            objects.Remove(g);
            g.transform._parent?.children.Remove(g.transform);
        }

        // Instantiate: copies the hierarchy, its components and their fields, pointing references
        // inside it at the copies.
        internal static T Copy<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var map = new Dictionary<Object, Object>();
            GameObject root = Clone(source, map);
            root.name = source.name + "(Clone)";
            root.transform._parent = null;
            root.transform.localPosition = source.transform.position;
            // The shallow clone copies every field, private or not, and only Object references and
            // Object arrays are pointed at the copies, so lists and other arrays stay shared with
            // the original; Unity's Instantiate copies serialized fields by value and leaves
            // non-serialized fields as a new instance has them.
            foreach (var c in map.Values.OfType<Component>())
                for (var t = c.GetType(); t != typeof(Object); t = t.BaseType)
                    foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        object v = f.GetValue(c);
                        if (v is Object o && map.TryGetValue(o, out var m))
                            f.SetValue(c, m);
                        else if (v is Object[] a)
                        {
                            var b = (Object[])a.Clone();
                            for (int i = 0; i < b.Length; i++)
                                if (b[i] is Object x && map.TryGetValue(x, out var y))
                                    b[i] = y;
                            f.SetValue(c, b);
                        }
                    }
            Wake(root);
            return (T)map[original];
        }

        static GameObject Clone(GameObject g, Dictionary<Object, Object> map)
        {
            var n = (GameObject)g.Shallow();
            map[g] = n;
            n.kept = false;
            n.components = g.components.Select(c =>
            {
                var k = (Component)c.Shallow();
                k.Fresh();
                return (Component)(map[c] = k);
            }).ToList();
            n.transform = (Transform)map[g.transform];
            Register(n);
            foreach (var child in g.transform.children)
            {
                Transform k = Clone(child.gameObject, map).transform;
                k._parent = n.transform;
                n.transform.children.Add(k);
            }
            return n;
        }

        // Calls a message method found by name, whatever its visibility, as Unity does. An exception
        // is logged and the frame goes on.
        internal static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour))
                return;
            var key = (c.GetType(), message);
            if (!methods.TryGetValue(key, out var m))
                methods[key] = m = c.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            try { m?.Invoke(c, args); }
            catch (TargetInvocationException e) { LogException(e.InnerException); }
        }

        internal static void SendAll(GameObject g, string message, params object[] args)
        {
            foreach (var c in g.components.ToArray())
                if (Live(c))
                    Send(c, message, args);
        }

        public static void LogException(Exception e) => Debug.LogError(e.GetType().Name + ": " + e.Message + " " + e.StackTrace?.Split('\n')[0].Trim());
    }
}
