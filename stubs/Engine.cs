// Stand-in for the game engine's object model and frame loop: the engine itself cannot be had here.
// Only what the game's scripts call, plus what the host's part needs: Engine (run frames, clear the
// scene, keep prefab templates out of it), FindObjectsOfType and SendMessage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        public static implicit operator bool(Object o) => o != null && !o.destroyed;

        public static GameObject Instantiate(GameObject original, Vector3 position, Quaternion rotation, Transform parent = null)
        {
            var copy = Engine.Copy(original, parent, original.name + "(Clone)");
            copy.transform.position = position;
            copy.transform.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// With no delay, a GameObject leaves the scene at once. A component is only flagged and
        /// stays in its object's list for GetComponent. Unity instead delays destruction until
        /// after the current Update loop and then removes the component.
        /// </summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (t > 0)
                Engine.Start(null, DestroyLater(obj, t));
            else if (obj is GameObject go)
                Engine.Remove(go, true);
            else
                obj.destroyed = true;
        }

        static IEnumerator DestroyLater(Object obj, float t)
        {
            yield return new WaitForSeconds(t);
            Destroy(obj);
        }

        public static T FindObjectOfType<T>() where T : Component => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Component =>
            Engine.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components.OfType<T>()).ToArray();
    }

    public class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool inScene = true;
        public string tag = "Untagged";
        public bool activeSelf { get; private set; } = true;
        public Transform transform { get; }
        public GameObject gameObject => this;
        public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public void SetActive(bool value) => activeSelf = value;

        public T AddComponent<T>() where T : Component, new() => (T)Add(new T());

        internal Component Add(Component component)
        {
            component.gameObject = this;
            components.Add(component);
            // Awake and Start wait for the next Frame here, unlike Unity, which runs Awake inside
            // AddComponent on an active object.
            if (component is MonoBehaviour behaviour)
                Engine.pending.Add(behaviour);
            return component;
        }

        public T GetComponent<T>() where T : Component => components.OfType<T>().FirstOrDefault();

        public T[] GetComponentsInChildren<T>() where T : Component => Tree().SelectMany(o => o.components.OfType<T>()).ToArray();

        internal IEnumerable<GameObject> Tree() => transform.children.SelectMany(c => c.gameObject.Tree()).Prepend(this);

        public static GameObject Find(string name) => Engine.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        public void SendMessage(string methodName, object value)
        {
            // A method that no behaviour declares is skipped silently, unlike Unity, whose default
            // SendMessage logs an error when nothing receives it.
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToList())
                Engine.Call(behaviour, methodName, value);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public bool CompareTag(string tag) => gameObject.tag == tag;

        public T GetComponent<T>() where T : Component => gameObject.GetComponent<T>();

        public T GetComponentInParent<T>() where T : Component
        {
            for (var t = transform; t != null; t = t.parent)
                if (t.gameObject.GetComponent<T>() is T found)
                    return found;
            return null;
        }

        internal Component Clone() => (Component)MemberwiseClone();
    }

    public class Behaviour : Component
    {
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        public void StartCoroutine(IEnumerator routine) => Engine.Start(this, routine);

        public void InvokeRepeating(string methodName, float time, float repeatRate) => Engine.Start(this, Repeat(methodName, time, repeatRate));

        IEnumerator Repeat(string methodName, float time, float repeatRate)
        {
            yield return new WaitForSeconds(time);
            while (true)
            {
                Engine.Call(this, methodName);
                yield return new WaitForSeconds(repeatRate);
            }
        }
    }

    /// <summary>Position is the parent's position plus localPosition; no rotation maths.</summary>
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform _parent;
        public Vector3 localPosition;
        public Vector3 localScale = new Vector3(1, 1, 1);
        public Quaternion rotation = Quaternion.identity;

        public Transform parent
        {
            get => _parent;
            // The local position is kept, so the world position shifts to follow the new parent.
            // In Unity, setting parent keeps the world position instead.
            set { _parent?.children.Remove(this); _parent = value; value?.children.Add(this); }
        }

        public Vector3 position
        {
            get => _parent == null ? localPosition : _parent.position + localPosition;
            set => localPosition = _parent == null ? value : value - _parent.position;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    /// <summary>The host's handle on the frame loop.</summary>
    public static class Engine
    {
        class Routine { public MonoBehaviour owner; public IEnumerator steps; public double due; }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
        static readonly List<MonoBehaviour> live = new List<MonoBehaviour>();
        static readonly List<Routine> routines = new List<Routine>();
        static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
        static double now;

        /// <summary>One frame: Awake then Start of what was added, Update, then due coroutines, invokes and destroys.</summary>
        public static void Frame()
        {
            now += Time.deltaTime;
            while (true)
            {
                pending.RemoveAll(b => !b.gameObject.inScene);
                var ready = pending.Where(b => b.gameObject.activeInHierarchy).ToList();
                if (ready.Count == 0)
                    break;
                pending.RemoveAll(ready.Contains);
                ready.ForEach(b => Call(b, "Awake"));
                ready.ForEach(b => Call(b, "Start"));
                live.AddRange(ready);
            }
            live.RemoveAll(b => b.destroyed);
            foreach (var behaviour in live.ToList())
                if (!behaviour.destroyed && behaviour.enabled && behaviour.gameObject.activeInHierarchy)
                    Call(behaviour, "Update");
            foreach (var routine in routines.ToList())
                if (routine.due <= now + 1e-6)
                    Step(routine);
            Input.EndFrame();
        }

        public static void Run(float seconds)
        {
            for (int n = Mathf.RoundToInt(seconds * Application.targetFrameRate); n > 0; n--)
                Frame();
        }

        /// <summary>Unloads the scene.</summary>
        public static void Clear()
        {
            objects.Clear();
            pending.Clear();
            live.Clear();
            routines.Clear();
            now = 0;
        }

        /// <summary>Takes an object out of the scene as a prefab template: only its copies act.</summary>
        public static GameObject Template(GameObject go)
        {
            Remove(go, false);
            return go;
        }

        internal static void Remove(GameObject go, bool destroy)
        {
            foreach (var o in go.Tree().ToList())
            {
                o.inScene = false;
                objects.Remove(o);
                o.destroyed = destroy;
                o.components.ForEach(c => c.destroyed = destroy);
            }
            if (destroy)
                go.transform.parent = null;
        }

        internal static GameObject Copy(GameObject original, Transform parent, string name)
        {
            var copy = new GameObject(name) { tag = original.tag };
            copy.SetActive(original.activeSelf);
            copy.transform.parent = parent;
            copy.transform.localPosition = original.transform.localPosition;
            copy.transform.localScale = original.transform.localScale;
            copy.transform.rotation = original.transform.rotation;
            foreach (var component in original.components.Where(c => !(c is Transform)))
                copy.Add(component.Clone());
            foreach (var child in original.transform.children.ToList())
                Copy(child.gameObject, copy.transform, child.name);
            return copy;
        }

        internal static void Start(MonoBehaviour owner, IEnumerator steps)
        {
            var routine = new Routine { owner = owner, steps = steps };
            routines.Add(routine);
            Step(routine);
        }

        static void Step(Routine routine)
        {
            if ((routine.owner != null && routine.owner.destroyed) || !routine.steps.MoveNext())
                routines.Remove(routine);
            else
                routine.due = now + (routine.steps.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime / 2);
        }

        internal static void Call(object target, string name, params object[] args)
        {
            var key = (target.GetType(), name);
            if (!methods.TryGetValue(key, out var method))
                methods[key] = method = key.Item1.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
            // An exception from the called method leaves Frame at once, unlike Unity, which logs
            // an exception from Update and goes on with the frame.
            method?.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args.Length == 0 ? null : args, null);
        }
    }
}
