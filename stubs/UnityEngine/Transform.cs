// Stand-in for the engine's Transform and RectTransform: parent/children with sibling order,
// slash-path Find, plain local/world values (no rotation or scale in world math) and rect layout
// numbers that follow sizeDelta and anchors (a root canvas covers the screen).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();

        public Vector3 localPosition { get; set; }
        public Vector3 localScale { get; set; } = Vector3.one;
        public Quaternion localRotation { get; set; } = Quaternion.identity;

        public Transform parent
        {
            get { return _parent != null && !_parent._destroyed ? _parent : null; }
        }

        public Vector3 position
        {
            get { return parent == null ? localPosition : parent.position + localPosition; }
            set { localPosition = parent == null ? value : value - parent.position; }
        }

        public Quaternion rotation
        {
            get { return localRotation; }
            set { localRotation = value; }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotation.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 eulerAngles
        {
            get { return localEulerAngles; }
            set { localEulerAngles = value; }
        }

        public int childCount
        {
            get { return _children.Count; }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        /// <summary>
        /// Only the world position is put back when worldPositionStays is true, unlike Unity, which
        /// also keeps world rotation and scale. There is also no check against making an object its
        /// own descendant's child, unlike Unity, which refuses such a parent with an error.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            var go = gameObject;
            bool was = go.activeInHierarchy;
            var world = position;
            if (_parent != null) _parent._children.Remove(this);
            _parent = p;
            if (p != null) p._children.Add(this);
            if (worldPositionStays) position = world;
            bool now = go.activeInHierarchy;
            if (!was && now) Engine.Activate(go);
            else if (was && !now) Engine.Deactivate(go);
        }

        public Transform GetChild(int index)
        {
            return _children[index];
        }

        /// <summary>Finds a descendant by name or slash path ("B/C").</summary>
        public Transform Find(string path)
        {
            var t = this;
            foreach (var part in path.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (var c in t._children)
                    if (!c._destroyed && c.gameObject.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public void SetSiblingIndex(int index)
        {
            // Without a parent this stub leaves the order unchanged, unlike Unity, where a root
            // object's sibling index orders it among the scene's root objects.
            if (_parent == null) return;
            _parent._children.Remove(this);
            _parent._children.Insert(Mathf.Clamp(index, 0, _parent._children.Count), this);
        }

        public void SetAsFirstSibling()
        {
            SetSiblingIndex(0);
        }

        public void SetAsLastSibling()
        {
            SetSiblingIndex(int.MaxValue);
        }

        public IEnumerator GetEnumerator()
        {
            return _children.ToArray().GetEnumerator();
        }

        internal virtual void CopyTo(Transform t)
        {
            t.localPosition = localPosition;
            t.localScale = localScale;
            t.localRotation = localRotation;
        }
    }

    public sealed class RectTransform : Transform
    {
        public enum Axis
        {
            Horizontal = 0,
            Vertical = 1
        }

        public Vector2 anchoredPosition { get; set; }
        public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
        public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
        public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);

        public Rect rect
        {
            get
            {
                var p = ParentSize();
                float w = p.x * (anchorMax.x - anchorMin.x) + sizeDelta.x;
                float h = p.y * (anchorMax.y - anchorMin.y) + sizeDelta.y;
                // The engine sizes a root canvas to the screen.
                if (parent == null && GetComponents<Canvas>().Length > 0)
                {
                    w = Screen.width;
                    h = Screen.height;
                }
                return new Rect(-pivot.x * w, -pivot.y * h, w, h);
            }
        }

        public Vector2 offsetMin
        {
            get { return anchoredPosition - new Vector2(sizeDelta.x * pivot.x, sizeDelta.y * pivot.y); }
            set
            {
                var d = value - offsetMin;
                sizeDelta -= d;
                anchoredPosition += new Vector2(d.x * (1 - pivot.x), d.y * (1 - pivot.y));
            }
        }

        public void SetSizeWithCurrentAnchors(Axis axis, float size)
        {
            var p = ParentSize();
            var s = sizeDelta;
            if (axis == Axis.Horizontal) s.x = size - p.x * (anchorMax.x - anchorMin.x);
            else s.y = size - p.y * (anchorMax.y - anchorMin.y);
            sizeDelta = s;
        }

        private Vector2 ParentSize()
        {
            var p = parent as RectTransform;
            if (p == null) return new Vector2(Screen.width, Screen.height);
            var r = p.rect;
            return new Vector2(r.width, r.height);
        }

        internal override void CopyTo(Transform t)
        {
            base.CopyTo(t);
            var r = (RectTransform)t;
            r.anchoredPosition = anchoredPosition;
            r.sizeDelta = sizeDelta;
            r.anchorMin = anchorMin;
            r.anchorMax = anchorMax;
            r.pivot = pivot;
        }
    }
}
