// Not Unity: a plain stand-in of the engine's objects, written from the game's callers. Objects live in
// one world that Time.Frames runs; Awake, OnEnable and Update are sent as Unity sends them, and
// coroutines run by method name on game time. Positions have no parent maths.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    static class World
    {
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
    }

    public class Object
    {
        internal bool destroyed;
        public virtual string name { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || Dead(a) && Dead(b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => base.Equals(other);
        public override int GetHashCode() => base.GetHashCode();

        // The game destroys only GameObjects.
        public static void Destroy(Object obj)
        {
            // Removal happens at once and leaves the object's children, unlike Unity, which
            // destroys the object and its children after the current Update loop; a component
            // passed here is ignored, where Unity would remove just that component.
            if (obj is GameObject go && !go.destroyed)
            {
                Report.Say(go.name + " destroyed");
                go.Remove();
            }
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject can be copied here, and without its children, unlike Unity, which
            // copies the whole hierarchy and also accepts a component, cloning its object.
            return (T)(Object)(original as GameObject).Clone(parent);
        }

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            // Results come in creation order here, an order that Unity does not promise.
            return World.objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).OfType<T>().ToArray();
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        bool active = true;

        public GameObject(string name) : this(name, true) { }

        internal GameObject(string name, bool report)
        {
            this.name = name;
            components.Add(new Transform { gameObject = this });
            World.objects.Add(this);
            if (report)
            {
                Report.Say(name + " shown");
            }
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active)
            {
                return;
            }
            // Hiding sends no OnDisable here, unlike Unity, which sends it to each enabled
            // behaviour.
            active = value;
            Report.Say(name + (value ? " shown" : " hidden"));
            if (activeInHierarchy)
            {
                Enable();
            }
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type, true);
            component.gameObject = this;
            components.Add(component);
            if (activeInHierarchy && component is MonoBehaviour behaviour)
            {
                behaviour.Enable();
            }
            return component;
        }

        /// <summary>
        /// Only a whole name is matched here, unlike Unity, which also takes a slash-separated
        /// path.
        /// </summary>
        public static GameObject Find(string name) => World.objects.FirstOrDefault(o => o.activeInHierarchy && o.name == name);

        void Enable()
        {
            foreach (var behaviour in components.OfType<MonoBehaviour>().ToArray())
            {
                behaviour.Enable();
            }
            foreach (var child in World.objects.Where(o => o.transform.parent == transform && o.active).ToArray())
            {
                child.Enable();
            }
        }

        internal GameObject Clone(Transform parent)
        {
            var copy = new GameObject(name + "(Clone)", false) { active = active };
            copy.components.Clear();
            foreach (var component in components)
            {
                copy.components.Add(component.CopyTo(copy));
            }
            copy.transform.parent = parent;
            if (copy.activeInHierarchy)
            {
                Report.Say(copy.name + " shown");
                copy.Enable();
            }
            return copy;
        }

        internal void Remove()
        {
            destroyed = true;
            components.ForEach(c => c.destroyed = true);
            World.objects.Remove(this);
        }

        internal static void Clear()
        {
            foreach (var o in World.objects.ToArray())
            {
                o.Remove();
            }
            World.coroutines.Clear();
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public override string name { get => gameObject.name; set => gameObject.name = value; }

        public T GetComponent<T>() => gameObject.GetComponent<T>();

        internal Component CopyTo(GameObject owner)
        {
            var copy = (Component)MemberwiseClone();
            copy.gameObject = owner;
            if (copy is MonoBehaviour behaviour)
            {
                behaviour.awoken = false;
            }
            return copy;
        }
    }

    public class Transform : Component
    {
        public Vector3 position;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation;
        public Transform parent { get; internal set; }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation.eulerAngles = value; }
    }

    public class MonoBehaviour : Component
    {
        const BindingFlags Methods = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
        internal bool awoken;

        internal void Enable()
        {
            if (!awoken)
            {
                awoken = true;
                Send("Awake");
            }
            Send("OnEnable");
        }

        internal void Send(string message)
        {
            var method = GetType().GetMethod(message, Methods, null, Type.EmptyTypes, null);
            if (method != null)
            {
                ((Action)method.CreateDelegate(typeof(Action), this))();
            }
        }

        public Coroutine StartCoroutine(string methodName)
        {
            var routine = (IEnumerator)GetType().GetMethod(methodName, Methods).Invoke(this, null);
            var coroutine = new Coroutine(this, methodName, routine);
            World.coroutines.Add(coroutine);
            coroutine.Next();
            return coroutine;
        }

        public void StopCoroutine(string methodName)
        {
            foreach (var coroutine in World.coroutines.Where(c => c.owner == this && c.name == methodName))
            {
                coroutine.done = true;
            }
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly string name;
        readonly IEnumerator routine;
        float until;
        internal bool done;

        internal Coroutine(MonoBehaviour owner, string name, IEnumerator routine)
        {
            this.owner = owner;
            this.name = name;
            this.routine = routine;
        }

        // Anything but WaitForSeconds waits one frame.
        internal void Next()
        {
            if (!routine.MoveNext())
            {
                done = true;
                return;
            }
            until = Time.time + (routine.Current is WaitForSeconds wait ? wait.seconds : Time.deltaTime);
        }

        // Unity stops a coroutine whose object is destroyed or hidden.
        internal void Step()
        {
            if (done)
            {
                return;
            }
            if (owner == null || !owner.gameObject.activeInHierarchy)
            {
                done = true;
            }
            else if (Time.time >= until - Time.Epsilon)
            {
                Next();
            }
        }
    }
}
