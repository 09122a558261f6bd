// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform (no scale or rotation compounding).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion rotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get => parentT;
            set => SetParent(value);
        }

        // World position: the parents' positions added up.
        public Vector3 position
        {
            get => parentT is null ? localPosition : parentT.position + localPosition;
            set => localPosition = parentT is null ? value : value - parentT.position;
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Transform target = p == null ? null : p;
            if (ReferenceEquals(target, parentT))
            {
                return;
            }
            Vector3 world = position;
            Detach();
            Attach(target);
            if (worldPositionStays)
            {
                position = world;
            }
            EngineLoop.Sync(go);
        }

        // Takes the object out of its parent's children, or out of the root list.
        internal void Detach()
        {
            if (parentT is null)
            {
                EngineLoop.rootList.Remove(go);
            }
            else
            {
                parentT.children.Remove(this);
            }
            parentT = null;
        }

        // Puts the object last among its parent's children, or last in the root list.
        internal void Attach(Transform p)
        {
            parentT = p;
            if (p is null)
            {
                EngineLoop.rootList.Add(go);
            }
            else
            {
                p.children.Add(this);
            }
        }

        // "a/b/c": each step takes the first direct child with that name, inactive ones included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.children.Find(c => c.go.name == part);
                if (t is null)
                {
                    return null;
                }
            }
            return t;
        }

        public Transform FindChild(string path) => Find(path);

        public void SetAsLastSibling()
        {
            Transform p = parentT;
            Detach();
            Attach(p);
        }

        // Over a snapshot, so children can be destroyed or moved during foreach.
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            Transform s = (Transform)source;
            localPosition = s.localPosition;
            localScale = s.localScale;
            rotation = s.rotation;
        }
    }

    public class RectTransform : Transform
    {
        // The same storage as localPosition's x and y.
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPosition.x, localPosition.y);
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta { get; set; } = new Vector2(100, 100);
        public Rect rect => new Rect(-sizeDelta.x / 2, -sizeDelta.y / 2, sizeDelta.x, sizeDelta.y);

        internal override void CopyFrom(Component source, Func<Object, Object> remap)
        {
            base.CopyFrom(source, remap);
            sizeDelta = ((RectTransform)source).sizeDelta;
        }
    }
}
