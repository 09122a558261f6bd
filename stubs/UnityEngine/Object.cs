// Stand-in for the Unity engine (UnityEngine): Object, Component, Behaviour, MonoBehaviour, GameObject, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        internal bool dying;

        public virtual string name { get; set; } = "";

        // Unity's "fake null": a destroyed object compares equal to null.
        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed;
            bool bNull = b is null || b.destroyed;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        // Identity, plus a destroyed object equals null; the hash is the identity hash.
        public override bool Equals(object other) => ReferenceEquals(this, other) || (other is null && destroyed);
        public override int GetHashCode() => System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this);
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, null);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Cloner.Clone(original, position, rotation);
        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, null);

        // Immediate in this stand-in.
        public static void Destroy(Object obj)
        {
            if (obj is null || obj.destroyed || obj.dying)
            {
                return;
            }
            if (obj is GameObject go)
            {
                // Unity keeps a destroyed object alive until the end of the frame. Here the object
                // compares equal to null as soon as this returns, so code that reads it later in
                // the same frame sees null.
                EngineLoop.DestroyObject(go, true);
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
            }
            else if (obj is Component c)
            {
                c.dying = true;
                if (c is Behaviour b)
                {
                    EngineLoop.SendDestroy(b);
                }
                c.go.components.Remove(c);
                c.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go.transform;

        public override string name
        {
            get => go.name;
            set => go.name = value;
        }

        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);

        // Copies the serialized state of an engine component when cloning (remap maps into the clone).
        internal virtual void CopyFrom(Component source, Func<Object, Object> remap)
        {
        }
    }

    public class Behaviour : Component
    {
        internal bool awoken;
        internal bool started;
        internal bool enableSent;
        private bool _enabled = true;

        public bool enabled
        {
            get => _enabled;
            set
            {
                _enabled = value;
                if (awoken)
                {
                    EngineLoop.SyncEnabled(this);
                }
            }
        }

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            _enabled = ((Behaviour)source)._enabled;
        }
    }

    public class MonoBehaviour : Behaviour
    {
        // Runs the routine up to its first yield now; the frame loop steps it afterwards.
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Unity refuses to start a coroutine on an inactive GameObject and logs an error. This
            // stub runs the routine up to its first yield anyway, and only the next Tick marks it
            // done.
            Coroutine c = new Coroutine(this, routine);
            EngineLoop.coroutines.Add(c);
            c.Step();
            return c;
        }

        public void StopCoroutine(Coroutine routine) => routine.done = true;

        public void StopAllCoroutines() => EngineLoop.coroutines.FindAll(c => ReferenceEquals(c.owner, this)).ForEach(c => c.done = true);
    }

    public sealed class WaitForSeconds
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class Coroutine
    {
        internal readonly MonoBehaviour owner;
        internal readonly int startFrame;
        internal bool done;
        private readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        private Coroutine waitFor;
        private float waitUntil;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            startFrame = Time.frameCount;
            stack.Push(routine);
        }

        // One step per frame, once its wait is over; dropped when its owner is gone or inactive.
        internal void Tick()
        {
            done |= owner.destroyed || !owner.go.activeInHierarchy;
            if (done || (waitFor is not null && !waitFor.done) || Time.time < waitUntil - 0.0001f)
            {
                return;
            }
            waitFor = null;
            Step();
        }

        // Runs the innermost routine to its next yield; a nested IEnumerator runs inside this one.
        internal void Step()
        {
            try
            {
                while (stack.Count > 0)
                {
                    IEnumerator top = stack.Peek();
                    if (!top.MoveNext())
                    {
                        stack.Pop();
                        continue;
                    }
                    object yielded = top.Current;
                    if (yielded is IEnumerator nested)
                    {
                        stack.Push(nested);
                        continue;
                    }
                    if (yielded is Coroutine other)
                    {
                        waitFor = other;
                    }
                    else if (yielded is WaitForSeconds wait)
                    {
                        waitUntil = Time.time + wait.seconds;
                    }
                    return;
                }
            }
            catch (Exception e)
            {
                EngineLoop.Report(e);
            }
            done = true;
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal readonly RectTransform rt;
        internal bool active = true;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool root)
        {
            this.name = name;
            // Every object gets a RectTransform here, so casting transform to RectTransform never
            // yields null. In Unity, a new GameObject has a plain Transform.
            rt = new RectTransform();
            rt.go = this;
            components.Add(rt);
            if (root)
            {
                EngineLoop.rootList.Add(this);
            }
        }

        public Transform transform => rt;
        public GameObject gameObject => this;
        public bool activeSelf => active;

        // activeSelf and all ancestors active.
        public bool activeInHierarchy => active && (rt.parentT is null || rt.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            // A destroyed object silently ignores this call here, whereas Unity throws a
            // MissingReferenceException.
            if (active == value || destroyed)
            {
                return;
            }
            active = value;
            EngineLoop.Sync(this);
        }

        // The first component assignable to T.
        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
        public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
        public T AddComponent<T>() where T : Component, new() => (T)AddComponent(typeof(T));

        // Every GameObject already has its RectTransform: adding a Transform returns it.
        public Component AddComponent(Type type)
        {
            if (typeof(Transform).IsAssignableFrom(type))
            {
                return rt;
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.go = this;
            components.Add(c);
            if (c is Behaviour b && activeInHierarchy)
            {
                EngineLoop.Awaken(b);
                EngineLoop.SyncEnabled(b);
            }
            return c;
        }

        // The first object active in the hierarchy with this name, depth first over the roots.
        public static GameObject Find(string name) => EngineLoop.ActiveObjects().Find(g => g.name == name);
    }
}
