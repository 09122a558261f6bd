// Stand-in for the Unity engine (UnityEngine): the player loop, lifecycle messages and the scene roots.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    // Stand-in addition: the host and the tests drive the engine through this class.
    public static class EngineLoop
    {
        internal static readonly List<GameObject> rootList = new List<GameObject>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        private static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Every exception caught from a message method or a coroutine since the last Reset.
        public static readonly List<Exception> exceptions = new List<Exception>();
        public static IEnumerable<GameObject> roots => rootList.ToArray();

        // One frame: Start (first time), Update, coroutine steps, LateUpdate.
        public static void Frame()
        {
            Time.frameCount++;
            List<MonoBehaviour> list = ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).Where(b => b.enabled && b.awoken).ToList();
            SendAll(list, "Start");
            SendAll(list, "Update");
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.startFrame < Time.frameCount)
                {
                    c.Tick();
                }
            }
            coroutines.RemoveAll(c => c.done);
            SendAll(list, "LateUpdate");
        }

        // To those still enabled, active and not destroyed: Start to the not yet started, others to the started.
        private static void SendAll(List<MonoBehaviour> list, string message)
        {
            foreach (MonoBehaviour b in list)
            {
                if (b.started == (message != "Start") && !b.destroyed && b.enabled && b.go.activeInHierarchy)
                {
                    b.started = true;
                    Send(b, message);
                }
            }
        }

        // Runs frames until that much time has passed, at least one.
        public static void Run(float seconds)
        {
            int frames = Math.Max(1, (int)Math.Ceiling(seconds / Time.deltaTime - 0.001));
            for (int i = 0; i < frames; i++)
            {
                Frame();
            }
        }

        // A fresh engine: empty scene, no assets or coroutines, time 0, default screen, seed 0, prefs reloaded.
        public static void Reset()
        {
            foreach (GameObject g in rootList.ToArray())
            {
                DestroyObject(g, false);
            }
            rootList.Clear();
            coroutines.Clear();
            Resources.Clear();
            Time.frameCount = 0;
            exceptions.Clear();
            Screen.SetResolution(1280, 720, false);
            Random.InitState(0);
            PlayerPrefs.Drop();
        }

        public static void Quit()
        {
            foreach (MonoBehaviour b in ActiveObjects().SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList())
            {
                if (b.awoken && !b.destroyed)
                {
                    Send(b, "OnApplicationQuit");
                }
            }
        }

        // The objects active in the hierarchy, depth first over the roots (a snapshot).
        internal static List<GameObject> ActiveObjects()
        {
            List<GameObject> list = new List<GameObject>();
            foreach (GameObject g in rootList)
            {
                AddActive(g.rt, list);
            }
            return list;
        }

        private static void AddActive(Transform t, List<GameObject> list)
        {
            if (t.go.active)
            {
                list.Add(t.go);
                foreach (Transform child in t.children)
                {
                    AddActive(child, list);
                }
            }
        }

        // Children before their parent.
        private static void PostOrder(Transform t, List<GameObject> list)
        {
            foreach (Transform child in t.children)
            {
                PostOrder(child, list);
            }
            list.Add(t.go);
        }

        // The behaviours of a subtree, children before their parent (a snapshot).
        private static List<Behaviour> Behaviours(GameObject root)
        {
            List<GameObject> objects = new List<GameObject>();
            PostOrder(root.rt, objects);
            return objects.SelectMany(g => g.components.OfType<Behaviour>()).ToList();
        }

        // Brings a subtree's behaviours in line with its activity: OnDisable for the newly inactive,
        // then Awake (post-order) and OnEnable for the newly active.
        internal static void Sync(GameObject root)
        {
            if (root.destroyed)
            {
                return;
            }
            List<Behaviour> all = Behaviours(root);
            all.FindAll(b => b.enableSent).ForEach(SyncEnabled);
            foreach (Behaviour b in all)
            {
                if (!b.awoken && !b.destroyed && b.go.activeInHierarchy)
                {
                    Awaken(b);
                }
            }
            all.FindAll(b => b.awoken).ForEach(SyncEnabled);
        }

        internal static void Awaken(Behaviour b)
        {
            b.awoken = true;
            Send(b, "Awake");
        }

        // OnEnable or OnDisable when the behaviour's enabled-and-active state changed.
        internal static void SyncEnabled(Behaviour b)
        {
            bool on = b.enabled && !b.destroyed && b.go.activeInHierarchy;
            if (on != b.enableSent)
            {
                b.enableSent = on;
                Send(b, on ? "OnEnable" : "OnDisable");
            }
        }

        internal static void SendDestroy(Behaviour b)
        {
            if (b.enableSent)
            {
                b.enableSent = false;
                Send(b, "OnDisable");
            }
            if (b.awoken)
            {
                Send(b, "OnDestroy");
            }
        }

        // Detaches the object and marks it, its descendants and their components destroyed.
        internal static void DestroyObject(GameObject go, bool sendMessages)
        {
            if (go.destroyed || go.dying)
            {
                return;
            }
            List<GameObject> objects = new List<GameObject>();
            PostOrder(go.rt, objects);
            objects.ForEach(g => g.dying = true);
            if (sendMessages)
            {
                Behaviours(go).ForEach(SendDestroy);
            }
            go.rt.Detach();
            foreach (GameObject g in objects)
            {
                g.destroyed = true;
                g.components.ForEach(c => c.destroyed = true);
            }
        }

        // Calls a message method (public or not, most derived first); exceptions are logged and kept.
        internal static void Send(Behaviour target, string message)
        {
            MethodInfo method = FindMessage(target.GetType(), message);
            if (method is null)
            {
                return;
            }
            try
            {
                method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        private static MethodInfo FindMessage(Type type, string message)
        {
            if (messages.TryGetValue((type, message), out MethodInfo found))
            {
                return found;
            }
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t is not null && found is null; t = t.BaseType)
            {
                found = t.GetMethod(message, flags, null, Type.EmptyTypes, null);
            }
            messages[(type, message)] = found;
            return found;
        }

        internal static void Report(Exception e)
        {
            exceptions.Add(e);
            Debug.LogError(e);
        }
    }
}
