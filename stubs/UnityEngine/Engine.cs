// Stand-in for the engine's native object bookkeeping: scene objects, message dispatch by
// reflection, coroutine and Invoke scheduling, deferred destruction. Internal to the engine stand-in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    internal static class Engine
    {
        internal static readonly List<GameObject> SceneObjects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> Coroutines = new List<Coroutine>();
        internal static readonly List<InvokeEntry> Invokes = new List<InvokeEntry>();
        internal static readonly List<Object> DestroyQueue = new List<Object>();
        internal static int Frame;
        internal static int LoopThread;
        private static readonly Dictionary<(Type, string), MethodInfo> MessageCache = new Dictionary<(Type, string), MethodInfo>();

        internal sealed class InvokeEntry
        {
            public MonoBehaviour Target;
            public MethodInfo Method;
            public double Due;
        }

        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Finds a message method (any visibility, most-derived first, no parameters unless given).</summary>
        internal static MethodInfo FindMethod(Type type, string name, int paramCount = 0)
        {
            var key = (type, name + "/" + paramCount);
            MethodInfo m;
            if (MessageCache.TryGetValue(key, out m)) return m;
            for (var t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
            {
                foreach (var c in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (c.Name == name && c.GetParameters().Length == paramCount && !c.IsGenericMethodDefinition) { m = c; break; }
                if (m != null) break;
            }
            MessageCache[key] = m;
            return m;
        }

        /// <summary>Sends a lifecycle message; an IEnumerator result is started as a coroutine.</summary>
        internal static void Message(MonoBehaviour b, string name, params object[] args)
        {
            var m = FindMethod(b.GetType(), name, args.Length);
            if (m == null) return;
            try
            {
                var r = m.Invoke(b, args);
                var e = r as IEnumerator;
                // Any message that returns IEnumerator is started as a coroutine, including Awake,
                // OnEnable and OnDisable. Unity does not run those three as coroutines.
                if (e != null) b.StartCoroutine(e);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
        }

        /// <summary>Sends a message (e.g. OnApplicationPause(bool)) to every active, enabled behaviour;
        /// for the host or tests to simulate pause/resume.</summary>
        internal static void Broadcast(string name, params object[] args)
        {
            foreach (var b in Behaviours.ToArray())
                if (!b._destroyed && b.isActiveAndEnabled) Message(b, name, args);
        }

        /// <summary>Runs Awake/OnEnable on the components of go's active subtree that need them.</summary>
        internal static void Activate(GameObject go)
        {
            if (go._asset || !go.activeInHierarchy) return;
            foreach (var c in go._components.ToArray())
            {
                var b = c as Behaviour;
                if (b != null) Awaken(b);
            }
            foreach (var child in go.transform._children.ToArray()) Activate(child.gameObject);
        }

        internal static void Awaken(Behaviour b)
        {
            if (b._destroyed || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
            var mb = b as MonoBehaviour;
            if (!b._awoken)
            {
                b._awoken = true;
                if (mb != null) Message(mb, "Awake");
            }
            if (b._destroyed) return;
            if (b.enabled && !b._onEnabled && b.gameObject.activeInHierarchy)
            {
                b._onEnabled = true;
                if (mb != null) Message(mb, "OnEnable");
            }
        }

        /// <summary>Runs OnDisable on the enabled components of go's subtree and stops their coroutines.</summary>
        internal static void Deactivate(GameObject go)
        {
            foreach (var child in go.transform._children.ToArray()) Deactivate(child.gameObject);
            foreach (var c in go._components.ToArray())
            {
                var b = c as Behaviour;
                if (b == null) continue;
                Disable(b);
                var mb = b as MonoBehaviour;
                if (mb != null) mb.StopAllCoroutines();
            }
        }

        internal static void Disable(Behaviour b)
        {
            if (!b._onEnabled) return;
            b._onEnabled = false;
            var mb = b as MonoBehaviour;
            if (mb != null) Message(mb, "OnDisable");
        }

        internal static void RunCoroutines()
        {
            foreach (var c in Coroutines.ToArray())
            {
                if (c.Done) { Coroutines.Remove(c); continue; }
                if (c.Owner == null) { c.Done = true; Coroutines.Remove(c); continue; }
                if (c.Ready()) c.Advance();
                if (c.Done) Coroutines.Remove(c);
            }
        }

        internal static void RunInvokes()
        {
            foreach (var i in Invokes.ToArray())
            {
                if (i.Target == null) { Invokes.Remove(i); continue; }
                if (Time.Now + 1e-5 < i.Due) continue;
                Invokes.Remove(i);
                try { i.Method.Invoke(i.Target, null); }
                catch (TargetInvocationException e) { Debug.LogException(e.InnerException ?? e); }
            }
        }

        internal static void ProcessDestroy()
        {
            while (DestroyQueue.Count > 0)
            {
                var o = DestroyQueue[0];
                DestroyQueue.RemoveAt(0);
                if (o._destroyed) continue;
                var go = o as GameObject;
                if (go != null) DestroyGameObject(go);
                else DestroyComponent((Component)o);
            }
        }

        private static void DestroyGameObject(GameObject go)
        {
            if (go._destroyed) return;
            if (go.activeInHierarchy) Deactivate(go);
            DestroyTree(go);
            var p = go.transform._parent;
            if (p != null && !p._destroyed) p._children.Remove(go.transform);
        }

        private static void DestroyTree(GameObject go)
        {
            // OnDestroy runs parent first while the whole tree still stands; then all of it goes.
            var tree = new List<GameObject>();
            Collect(go, tree);
            foreach (var o in tree)
                foreach (var c in o._components.ToArray())
                {
                    var mb = c as MonoBehaviour;
                    if (mb != null && mb._awoken && !mb._destroyed) Message(mb, "OnDestroy");
                }
            foreach (var o in tree)
            {
                foreach (var c in o._components.ToArray())
                    if (!(c is Transform)) Forget(c);
                Forget(o.transform);
                o._destroyed = true;
                SceneObjects.Remove(o);
            }
        }

        private static void Collect(GameObject go, List<GameObject> tree)
        {
            tree.Add(go);
            foreach (var child in go.transform._children.ToArray()) Collect(child.gameObject, tree);
        }

        private static void DestroyComponent(Component c)
        {
            var b = c as Behaviour;
            if (b != null) Disable(b);
            var mb = c as MonoBehaviour;
            if (mb != null && mb._awoken) Message(mb, "OnDestroy");
            Forget(c);
            if (c._go != null) c._go._components.Remove(c);
        }

        private static void Forget(Component c)
        {
            var mb = c as MonoBehaviour;
            if (mb != null)
            {
                mb.StopAllCoroutines();
                Behaviours.Remove(mb);
                Invokes.RemoveAll(i => ReferenceEquals(i.Target, mb));
            }
            c._destroyed = true;
        }
    }
}
