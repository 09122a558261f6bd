// Stand-in for the Unity engine (UnityEngine): Object.Instantiate's deep copy of a GameObject hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        // Clones the GameObject (or the Component's GameObject) with its children and components.
        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.go;
            if (original == null || source is null)
            {
                throw new ArgumentException("Instantiate needs a live GameObject or Component in this stand-in.");
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            GameObject root = CloneTree(source, null, map);
            root.name = source.name + "(Clone)";
            Func<Object, Object> remap = o => o is not null && map.TryGetValue(o, out Object m) ? m : o;
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component c)
                {
                    Component copy = (Component)pair.Value;
                    copy.CopyFrom(c, remap);
                    CopyPublicFields(c, copy, remap);
                }
            }
            if (position.HasValue)
            {
                root.transform.position = position.Value;
            }
            if (rotation.HasValue)
            {
                root.transform.rotation = rotation.Value;
            }
            EngineLoop.Sync(root);
            return original is GameObject ? root : map[original];
        }

        // Builds the objects and empty components, without any lifecycle message yet.
        private static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject clone = new GameObject(source.name, false);
            clone.active = source.active;
            clone.rt.Attach(parent);
            map[source] = clone;
            map[source.rt] = clone.rt;
            foreach (Component c in source.components)
            {
                if (c is not Transform)
                {
                    Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                    copy.go = clone;
                    clone.components.Add(copy);
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.rt.children)
            {
                CloneTree(child.go, clone.rt, map);
            }
            return clone;
        }

        private static bool IsEngineType(Type t) => t.Namespace == "UnityEngine" || (t.Namespace?.StartsWith("UnityEngine.") ?? false);

        // Public fields of the game's classes, as Unity serializes them; delegates are left alone.
        private static void CopyPublicFields(Component source, Component target, Func<Object, Object> remap)
        {
            for (Type t = source.GetType(); t is not null && !IsEngineType(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
                {
                    if (!f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(target, CloneValue(f.GetValue(source), remap));
                    }
                }
            }
        }

        private static Type ElementType(Type t)
        {
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                return t.GetElementType();
            }
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
        }

        // Engine objects, values, strings, and arrays or lists of these get copied element by element.
        private static bool CopiedByElement(Type t)
        {
            Type e = ElementType(t);
            return typeof(Object).IsAssignableFrom(t) || t.IsValueType || t == typeof(string) || (e is not null && CopiedByElement(e));
        }

        private static object CloneValue(object value, Func<Object, Object> remap)
        {
            if (value is Object o)
            {
                return remap(o);
            }
            Type e = value is null ? null : ElementType(value.GetType());
            if (e is null || !CopiedByElement(e))
            {
                // Any other reference, such as a dictionary or an instance of a serializable
                // class, is shared with the original here, whereas Unity gives the clone its own
                // deep copy of serializable classes and leaves unserialized fields at their
                // initial values.
                return value;
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(e, array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), remap), i);
                }
                return copy;
            }
            IList list = (IList)Activator.CreateInstance(value.GetType());
            foreach (object item in (IList)value)
            {
                list.Add(CloneValue(item, remap));
            }
            return list;
        }
    }
}
