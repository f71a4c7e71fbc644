// Stand-in for the engine's UnityEngine.GameObject: name, active state, components, hierarchy
// (every transform is a RectTransform: the game is all UI). Placeholder-born objects (from
// Resources.Load) add a blank component when asked for one they lack.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> _components = new List<Component>();
        internal bool _activeSelf = true;
        internal bool _asset;
        internal bool _placeholder;
        private readonly RectTransform _transform;

        public GameObject() : this("New Game Object")
        {
        }

        public GameObject(string name)
        {
            this.name = name;
            _transform = new RectTransform();
            _transform._go = this;
            _components.Add(_transform);
            Engine.SceneObjects.Add(this);
        }

        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }

        public Transform transform
        {
            get { return _transform; }
        }

        /// <summary>
        /// Any int is stored as the layer here, while Unity accepts only layers 0 to 31 and logs an
        /// error for other values.
        /// </summary>
        public int layer { get; set; }

        public bool activeSelf
        {
            get { return _activeSelf; }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (_destroyed || !_activeSelf) return false;
                var p = _transform._parent;
                return p == null ? !_asset : p.gameObject.activeInHierarchy;
            }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public void SetActive(bool value)
        {
            if (_activeSelf == value) return;
            bool was = activeInHierarchy;
            _activeSelf = value;
            bool now = activeInHierarchy;
            if (!was && now) Engine.Activate(this);
            else if (was && !now) Engine.Deactivate(this);
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(Type componentType)
        {
            if (typeof(Transform).IsAssignableFrom(componentType)) return _transform;
            var c = Attach(componentType);
            if (_placeholder) Placeholders.Fill(c);
            var b = c as Behaviour;
            if (b != null) Engine.Awaken(b);
            return c;
        }

        /// <summary>Creates and attaches a component without lifecycle messages.</summary>
        internal Component Attach(Type componentType)
        {
            var c = (Component)Activator.CreateInstance(componentType, true);
            c._go = this;
            _components.Add(c);
            var mb = c as MonoBehaviour;
            if (mb != null && !_asset && !IsAssetTree()) Engine.Behaviours.Add(mb);
            return c;
        }

        private bool IsAssetTree()
        {
            for (Transform t = _transform; t != null; t = t._parent)
                if (t.gameObject._asset) return true;
            return false;
        }

        public T GetComponent<T>()
        {
            return (T)(object)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            var c = FindComponent(type);
            if (c == null && _placeholder && Placeholders.CanAdd(type)) c = AddComponent(type);
            return c;
        }

        /// <summary>GetComponent without adding a blank component to a placeholder.</summary>
        internal Component FindComponent(Type type)
        {
            foreach (var c in _components)
                if (!c._destroyed && type.IsInstanceOfType(c)) return c;
            return null;
        }

        public T[] GetComponents<T>()
        {
            return _components.Where(c => !c._destroyed && c is T).Cast<T>().ToArray();
        }

        public T GetComponentInChildren<T>()
        {
            return (T)(object)GetComponentInChildren(typeof(T));
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        }

        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            var c = Collect(type, includeInactive).FirstOrDefault();
            if (c == null && _placeholder && Placeholders.CanAdd(type)) c = AddComponent(type);
            return c;
        }

        public T[] GetComponentsInChildren<T>()
        {
            return Collect(typeof(T), false).Cast<T>().ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return Collect(typeof(T), includeInactive).Cast<T>().ToArray();
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return Collect(type, includeInactive).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            return (T)(object)GetComponentInParent(typeof(T));
        }

        public Component GetComponentInParent(Type type)
        {
            for (var t = _transform as Transform; t != null; t = t._parent)
            {
                var c = t.gameObject.FindComponent(type);
                if (c != null) return c;
            }
            return null;
        }

        /// <summary>Depth-first: this object's components first, then each child's subtree.</summary>
        private IEnumerable<Component> Collect(Type type, bool includeInactive)
        {
            if (_destroyed || (!includeInactive && !activeInHierarchy && !_asset)) yield break;
            foreach (var c in _components.ToArray())
                if (!c._destroyed && type.IsInstanceOfType(c)) yield return c;
            foreach (var child in _transform._children.ToArray())
                foreach (var c in child.gameObject.Collect(type, includeInactive))
                    yield return c;
        }

        /// <summary>Finds an object by name or slash path ("/Root/Child" or "Root/Child").</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var root in Engine.SceneObjects.ToArray())
            {
                if (root.transform.parent != null) continue;
                if (parts.Length == 1 && !name.StartsWith("/"))
                {
                    var hit = FindByName(root, parts[0]);
                    if (hit != null) return hit;
                    continue;
                }
                if (root.name != parts[0] || !root.activeInHierarchy) continue;
                var t = parts.Length == 1 ? root.transform : root.transform.Find(string.Join("/", parts.Skip(1)));
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        private static GameObject FindByName(GameObject go, string name)
        {
            if (!go.activeInHierarchy) return null;
            if (go.name == name) return go;
            foreach (var child in go._transform._children)
            {
                var hit = FindByName(child.gameObject, name);
                if (hit != null) return hit;
            }
            return null;
        }
    }
}
