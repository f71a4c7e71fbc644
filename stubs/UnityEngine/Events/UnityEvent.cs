// Stand-in for the engine's UnityEngine.Events.UnityEventBase/UnityEvent/UnityEvent<T0>: a list of
// runtime listeners, called in the order they were added. No persistent (inspector) listeners.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    [Serializable]
    public abstract class UnityEventBase
    {
        private readonly List<Delegate> m_Listeners = new List<Delegate>();

        /// <summary>Removes every runtime listener.</summary>
        public void RemoveAllListeners()
        {
            m_Listeners.Clear();
        }

        protected void AddDelegate(Delegate listener)
        {
            if (listener != null)
                m_Listeners.Add(listener);
        }

        /// <summary>Removes every entry equal to the listener (same method and target).</summary>
        protected void RemoveDelegate(Delegate listener)
        {
            m_Listeners.RemoveAll(d => d.Equals(listener));
        }

        /// <summary>The listeners as they stand when the call starts; listeners added or removed by a
        /// listener take effect from the next call.</summary>
        protected Delegate[] Snapshot()
        {
            return m_Listeners.ToArray();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction call)
        {
            RemoveDelegate(call);
        }

        public void Invoke()
        {
            foreach (var d in Snapshot())
                ((UnityAction)d)();
        }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction<T0> call)
        {
            AddDelegate(call);
        }

        public void RemoveListener(UnityAction<T0> call)
        {
            RemoveDelegate(call);
        }

        public void Invoke(T0 arg0)
        {
            foreach (var d in Snapshot())
                ((UnityAction<T0>)d)(arg0);
        }
    }
}
