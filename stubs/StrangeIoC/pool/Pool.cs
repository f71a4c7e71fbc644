// Stand-in for StrangeIoC's pool: a pool hands out returned instances again and asks its instance
// provider for new ones.
using System.Collections.Generic;
using strange.extensions.pool.api;
using strange.framework.api;

namespace strange.extensions.pool.api
{
    public interface IPool
    {
        IInstanceProvider instanceProvider { get; set; }
        object GetInstance();
        void ReturnInstance(object value);
    }

    public interface IPool<T> : IPool
    {
        new T GetInstance();
    }
}

namespace strange.extensions.pool.impl
{
    public class Pool<T> : IPool<T>
    {
        private readonly Stack<object> _available = new Stack<object>();

        public IInstanceProvider instanceProvider { get; set; }

        public T GetInstance()
        {
            while (_available.Count > 0)
            {
                object instance = _available.Pop();
                // An engine object destroyed while it was back in the pool is skipped.
                if (!(instance is UnityEngine.Object o) || o != null)
                {
                    return (T)instance;
                }
            }
            return instanceProvider.GetInstance<T>();
        }

        object IPool.GetInstance()
        {
            return GetInstance();
        }

        public void ReturnInstance(object value)
        {
            if (!_available.Contains(value))
            {
                _available.Push(value);
            }
        }
    }
}
