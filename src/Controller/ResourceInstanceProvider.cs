/*
 * Supplies Strange IoC with new copies of a GameObject prefab loaded by name from Resources. The
 * prefab is loaded once on the first request and cached; each copy gets the configured layer and a
 * name with a rising numeric suffix.
 */
using UnityEngine;
using strange.framework.api;

namespace ELVABEX.MVCS.Controller
{
    public class ResourceInstanceProvider : IInstanceProvider
    {
        /// <summary>
        /// Suffix counter for instance names: a resource named Card yields Card_0, then Card_1, and
        /// so on.
        /// </summary>
        private int _id;

        private readonly int _layer;

        private GameObject _prototype;

        private readonly string _resourceName;

        public ResourceInstanceProvider(string name, int layer)
        {
            _resourceName = name;
            _layer = layer;
        }

        public T GetInstance<T>()
        {
            // The result is always a GameObject, so T must be GameObject or one of its base types
            // for this cast to succeed.
            return (T)GetInstance(typeof(T));
        }

        public object GetInstance(System.Type key)
        {
            if (_prototype == null) {
                // Resources.Load returns null for an unknown name; the field then stays null and
                // the load is tried again on the next call.
                _prototype = Resources.Load<GameObject>(_resourceName);
            }

            GameObject instance = GameObject.Instantiate(_prototype);
            
            instance.layer = _layer;
            instance.name = _resourceName + "_" + _id++;

            return instance;
        }
    }
}
