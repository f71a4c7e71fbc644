// Stand-in for StrangeIoC's signal.impl signals with 0-4 arguments: unique listeners, one-time
// listeners, and the untyped dispatch that runs bound commands.
using System;
using System.Collections.Generic;
using strange.extensions.signal.api;

namespace strange.extensions.signal.impl
{
    public class BaseSignal : IBaseSignal
    {
        private readonly List<Delegate> _listeners = new List<Delegate>();

        private readonly List<Delegate> _onceListeners = new List<Delegate>();

        private readonly List<Action<IBaseSignal, object[]>> _baseListeners = new List<Action<IBaseSignal, object[]>>();

        void IBaseSignal.Dispatch(object[] args)
        {
            foreach (Action<IBaseSignal, object[]> callback in _baseListeners.ToArray())
            {
                callback(this, args);
            }
        }

        void IBaseSignal.AddListener(Action<IBaseSignal, object[]> callback)
        {
            if (!_baseListeners.Contains(callback))
            {
                _baseListeners.Add(callback);
            }
        }

        void IBaseSignal.RemoveListener(Action<IBaseSignal, object[]> callback)
        {
            _baseListeners.Remove(callback);
        }

        public virtual List<Type> GetTypes()
        {
            return new List<Type>();
        }

        public void RemoveAllListeners()
        {
            _listeners.Clear();
            _onceListeners.Clear();
        }

        protected void Add(Delegate callback)
        {
            if (callback != null && !_listeners.Contains(callback))
            {
                _listeners.Add(callback);
            }
        }

        protected void AddOnceListener(Delegate callback)
        {
            if (callback != null && !_onceListeners.Contains(callback))
            {
                _onceListeners.Add(callback);
            }
        }

        /// <summary>Only persistent listeners are removed.</summary>
        protected void Remove(Delegate callback)
        {
            _listeners.Remove(callback);
        }

        /// <summary>
        /// Calls a snapshot of the listeners, then the one-time listeners (cleared before they run),
        /// then the bound commands.
        /// </summary>
        protected void Invoke(Action<Delegate> call, object[] args)
        {
            foreach (Delegate listener in _listeners.ToArray())
            {
                call(listener);
            }
            // This stub clears the one-time listeners before calling them, unlike StrangeIoC,
            // which clears them only after they run. As a result, a one-time listener added during
            // these calls is kept for the next dispatch. A dispatch nested inside one of them also
            // skips the rest.
            Delegate[] once = _onceListeners.ToArray();
            _onceListeners.Clear();
            foreach (Delegate listener in once)
            {
                call(listener);
            }
            ((IBaseSignal)this).Dispatch(args);
        }
    }

    public class Signal : BaseSignal
    {
        public void AddListener(Action callback) { Add(callback); }

        public void AddOnce(Action callback) { AddOnceListener(callback); }

        public void RemoveListener(Action callback) { Remove(callback); }

        public void Dispatch()
        {
            Invoke(d => ((Action)d)(), new object[0]);
        }
    }

    public class Signal<T> : BaseSignal
    {
        public void AddListener(Action<T> callback) { Add(callback); }

        public void AddOnce(Action<T> callback) { AddOnceListener(callback); }

        public void RemoveListener(Action<T> callback) { Remove(callback); }

        public void Dispatch(T type1)
        {
            Invoke(d => ((Action<T>)d)(type1), new object[] { type1 });
        }

        public override List<Type> GetTypes()
        {
            return new List<Type> { typeof(T) };
        }
    }

    public class Signal<T, U> : BaseSignal
    {
        public void AddListener(Action<T, U> callback) { Add(callback); }

        public void AddOnce(Action<T, U> callback) { AddOnceListener(callback); }

        public void RemoveListener(Action<T, U> callback) { Remove(callback); }

        public void Dispatch(T type1, U type2)
        {
            Invoke(d => ((Action<T, U>)d)(type1, type2), new object[] { type1, type2 });
        }

        public override List<Type> GetTypes()
        {
            return new List<Type> { typeof(T), typeof(U) };
        }
    }

    public class Signal<T, U, V> : BaseSignal
    {
        public void AddListener(Action<T, U, V> callback) { Add(callback); }

        public void AddOnce(Action<T, U, V> callback) { AddOnceListener(callback); }

        public void RemoveListener(Action<T, U, V> callback) { Remove(callback); }

        public void Dispatch(T type1, U type2, V type3)
        {
            Invoke(d => ((Action<T, U, V>)d)(type1, type2, type3), new object[] { type1, type2, type3 });
        }

        public override List<Type> GetTypes()
        {
            return new List<Type> { typeof(T), typeof(U), typeof(V) };
        }
    }

    public class Signal<T, U, V, W> : BaseSignal
    {
        public void AddListener(Action<T, U, V, W> callback) { Add(callback); }

        public void AddOnce(Action<T, U, V, W> callback) { AddOnceListener(callback); }

        public void RemoveListener(Action<T, U, V, W> callback) { Remove(callback); }

        public void Dispatch(T type1, U type2, V type3, W type4)
        {
            Invoke(d => ((Action<T, U, V, W>)d)(type1, type2, type3, type4), new object[] { type1, type2, type3, type4 });
        }

        public override List<Type> GetTypes()
        {
            return new List<Type> { typeof(T), typeof(U), typeof(V), typeof(W) };
        }
    }
}
