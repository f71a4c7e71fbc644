// Stand-in for the engine's UnityEngine.Object: name, "destroyed equals null" comparison,
// deferred Destroy and Instantiate (deep copy of a GameObject tree with serialized fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool _destroyed;
        private string _name;

        public virtual string name
        {
            get { return _name; }
            set { _name = value; }
        }

        public static void Destroy(Object obj)
        {
            if (obj == null || Engine.DestroyQueue.Contains(obj)) return;
            // Only GameObjects and Components wait in the engine's destroy queue; any other Object
            // is marked destroyed at once and compares equal to null straight away, whereas Unity
            // delays every Destroy until after the current Update loop.
            if (obj is GameObject || obj is Component) Engine.DestroyQueue.Add(obj);
            else obj._destroyed = true;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent);
        }

        public static Object Instantiate(Object original)
        {
            return Clone(original, null);
        }

        public override bool Equals(object other)
        {
            var o = other as Object;
            if (other != null && (object)o == null) return false;
            return this == o;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = (object)a == null || a._destroyed;
            bool bNull = (object)b == null || b._destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return (object)o != null && !o._destroyed;
        }

        private static Object Clone(Object original, Transform parent)
        {
            if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
            var comp = original as Component;
            var go = original as GameObject ?? (comp != null ? comp.gameObject : null);
            if (go == null)
            {
                var copy = (Object)original.MemberwiseClone();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<Object, Object>();
            var clone = CloneTree(go, map);
            clone.name = go.name + "(Clone)";
            if (parent != null) clone.transform.SetParent(parent, false);
            foreach (var pair in map)
            {
                var src = pair.Key as Component;
                if (src != null && !(src is Transform)) CopyFields(src, (Component)pair.Value, map);
            }
            foreach (var copy in map.Values)
                if (copy is Component && ((Component)copy).gameObject._placeholder) Placeholders.Listen((Component)copy);
            Engine.Activate(clone);
            return comp != null ? map[comp] : clone;
        }

        private static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var dst = new GameObject(src.name);
            dst._activeSelf = src._activeSelf;
            dst._placeholder = src._placeholder;
            dst.layer = src.layer;
            map[src] = dst;
            map[src.transform] = dst.transform;
            src.transform.CopyTo(dst.transform);
            foreach (var c in src._components)
            {
                if (c is Transform || c._destroyed) continue;
                map[c] = dst.Attach(c.GetType());
            }
            foreach (var child in src.transform._children)
            {
                var cc = CloneTree(child.gameObject, map);
                cc.transform._parent = dst.transform;
                dst.transform._children.Add(cc.transform);
            }
            return dst;
        }

        /// <summary>Copies the serialized fields (public, [SerializeField], or the engine's m_ fields),
        /// remapping references into the copied tree.</summary>
        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            var bs = src as Behaviour;
            if (bs != null) ((Behaviour)dst)._enabled = bs._enabled;
            foreach (var f in SerializedFields(src.GetType()))
            {
                var ft = f.FieldType;
                var v = f.GetValue(src);
                // A field holding a [Serializable] class that is not a string, array or List is
                // not copied and keeps what the new component's constructor set, and arrays and
                // lists are copied one level deep so their non-Object elements stay shared, while
                // Unity copies such nested serialized data by value.
                if (ft.IsValueType || ft == typeof(string)) f.SetValue(dst, v);
                else if (typeof(Object).IsAssignableFrom(ft)) f.SetValue(dst, Remap(v as Object, map));
                else if (ft.IsArray && v != null)
                {
                    var a = (Array)((Array)v).Clone();
                    for (int i = 0; i < a.Length; i++)
                        if (a.GetValue(i) is Object) a.SetValue(Remap((Object)a.GetValue(i), map), i);
                    f.SetValue(dst, a);
                }
                else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>) && v != null)
                {
                    var l = (IList)Activator.CreateInstance(ft);
                    foreach (var e in (IList)v) l.Add(e is Object ? Remap((Object)e, map) : e);
                    f.SetValue(dst, l);
                }
            }
        }

        private static Object Remap(Object o, Dictionary<Object, Object> map)
        {
            Object m;
            return (object)o != null && map.TryGetValue(o, out m) ? m : o;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField), false) || f.Name.StartsWith("m_")) yield return f;
                }
        }
    }
}
