// Stand-in for the Unity engine: Transform and RectTransform (hierarchy; positions, rotation, scale as plain values).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform up;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;
        internal Transform() { }

        // World position: the sum of the local positions up the hierarchy (no rotation or scale is applied).
        public Vector3 position
        {
            get => up == null ? localPosition : up.position + localPosition;
            set => localPosition = up == null ? value : value - up.position;
        }

        public Transform parent => up;
        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            var world = position;
            bool was = gameObject.activeInHierarchy;
            up?.children.Remove(this);
            up = p;
            p?.children.Add(this);
            // Unity keeps world rotation and scale as well; this stub keeps only the world
            // position.
            if (worldPositionStays) position = world;
            if (!was && gameObject.activeInHierarchy) Host.Activate(gameObject);
            else if (was && !gameObject.activeInHierarchy) Host.Deactivate(gameObject);
        }

        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
        public void SetAsLastSibling()
        {
            // Unity moves a root object to the end of its scene's roots; here a parentless
            // transform is left as it is.
            if (up == null) return;
            up.children.Remove(this);
            up.children.Add(this);
        }

        // A path of child names separated by '/', inactive children included.
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
                if ((t = t.children.Find(c => c.name == part)) == null) return null;
            return t;
        }

        internal virtual void CopyFrom(Transform t)
        {
            localPosition = t.localPosition;
            localScale = t.localScale;
            rotation = t.rotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        internal RectTransform() { }
        internal override void CopyFrom(Transform t)
        {
            base.CopyFrom(t);
            if (t is RectTransform r) sizeDelta = r.sizeDelta;
        }
    }
}
