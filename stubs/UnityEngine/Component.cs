// Stand-in for the engine's Component, Behaviour and MonoBehaviour: component lookup on the
// owning GameObject, enabled state, coroutines and Invoke run by the stand-in frame loop.
using System;
using System.Collections;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject _go;

        public GameObject gameObject
        {
            get { return _go; }
        }

        public Transform transform
        {
            get { return _go == null ? null : _go.transform; }
        }

        public override string name
        {
            get { return _go == null ? base.name : _go.name; }
            set { if (_go == null) base.name = value; else _go.name = value; }
        }

        public T GetComponent<T>()
        {
            return _go.GetComponent<T>();
        }

        public Component GetComponent(Type type)
        {
            return _go.GetComponent(type);
        }

        public T[] GetComponents<T>()
        {
            return _go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return _go.GetComponentInChildren<T>();
        }

        public T GetComponentInChildren<T>(bool includeInactive)
        {
            return _go.GetComponentInChildren<T>(includeInactive);
        }

        public T[] GetComponentsInChildren<T>()
        {
            return _go.GetComponentsInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            return _go.GetComponentsInChildren<T>(includeInactive);
        }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
        {
            return _go.GetComponentsInChildren(type, includeInactive);
        }

        public T GetComponentInParent<T>()
        {
            return _go.GetComponentInParent<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool _enabled = true;
        internal bool _awoken;
        internal bool _onEnabled;

        public bool enabled
        {
            get { return _enabled; }
            set
            {
                if (_enabled == value) return;
                _enabled = value;
                if (_go == null || !_go.activeInHierarchy) return;
                if (value) Engine.Awaken(this);
                else Engine.Disable(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return _enabled && _go != null && _go.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool _started;

        /// <summary>
        /// This starts false and nothing in this stub reads it, whereas in Unity it starts true and
        /// turning it off skips the GUI layout phase.
        /// </summary>
        public bool useGUILayout { get; set; }

        /// <summary>Runs the routine up to its first yield now; the loop resumes it.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (_go == null || !_go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Engine.Coroutines.Add(c);
            c.Advance();
            return c;
        }

        public void StopCoroutine(IEnumerator routine)
        {
            foreach (var c in Engine.Coroutines.ToArray())
                if (ReferenceEquals(c.Owner, this) && ReferenceEquals(c.Routine, routine)) Stop(c);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if ((object)routine != null && ReferenceEquals(routine.Owner, this)) Stop(routine);
        }

        public void StopAllCoroutines()
        {
            foreach (var c in Engine.Coroutines.ToArray())
                if (ReferenceEquals(c.Owner, this)) Stop(c);
        }

        private static void Stop(Coroutine c)
        {
            c.Done = true;
            Engine.Coroutines.Remove(c);
        }

        /// <summary>Calls the named method (any visibility) after time seconds of scaled time.</summary>
        public void Invoke(string methodName, float time)
        {
            var m = Engine.FindMethod(GetType(), methodName);
            if (m == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Engine.Invokes.Add(new Engine.InvokeEntry { Target = this, Method = m, Due = Time.Now + time });
        }
    }
}
