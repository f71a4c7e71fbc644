// Stand-in for StrangeIoC's injector.impl.InjectionBinder: keeps bindings by type and name and
// resolves them (new instance, singleton or value).
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;

namespace strange.extensions.injector.impl
{
    public class InjectionBinder : IInjectionBinder
    {
        private static readonly object NoName = new object();

        private readonly Dictionary<Type, Dictionary<object, InjectionBinding>> _bindings =
            new Dictionary<Type, Dictionary<object, InjectionBinding>>();

        public InjectionBinder()
        {
            injector = new Injector(this);
        }

        public IInjector injector { get; private set; }

        public IInjectionBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        /// <summary>A new binding for the key replaces an earlier one with the same name.</summary>
        public IInjectionBinding Bind(Type key)
        {
            var binding = new InjectionBinding(key, Rename);
            Store(binding);
            return binding;
        }

        public IInjectionBinding GetBinding(Type key, object name = null)
        {
            Dictionary<object, InjectionBinding> byName;
            InjectionBinding binding;
            if (_bindings.TryGetValue(key, out byName) && byName.TryGetValue(name ?? NoName, out binding))
            {
                return binding;
            }
            return null;
        }

        public T GetInstance<T>()
        {
            return (T)GetInstance(typeof(T), null);
        }

        public T GetInstance<T>(object name)
        {
            return (T)GetInstance(typeof(T), name);
        }

        public object GetInstance(Type key)
        {
            return GetInstance(key, null);
        }

        public object GetInstance(Type key, object name)
        {
            var binding = (InjectionBinding)GetBinding(key, name);
            if (binding == null)
            {
                throw new InjectionException("No binding for " + key.FullName + (name == null ? "" : " named " + name));
            }
            switch (binding.type)
            {
                case InjectionBindingType.VALUE:
                    // In this stub a bound value comes back exactly as given, without injection.
                    // StrangeIoC injects a value binding's object on its first request unless
                    // ToInject(false) was set on that binding.
                    return binding.value;
                case InjectionBindingType.SINGLETON:
                    if (binding.value is Type || binding.value == null)
                    {
                        // Stored before injection, so a dependency that asks for it again gets this one.
                        object instance = Injector.Create(binding.ConcreteType);
                        binding.SetInstance(instance);
                        injector.Inject(instance);
                    }
                    return binding.value;
                default:
                    return injector.Instantiate(binding.ConcreteType, null);
            }
        }

        private void Store(InjectionBinding binding)
        {
            var key = (Type)binding.key;
            Dictionary<object, InjectionBinding> byName;
            if (!_bindings.TryGetValue(key, out byName))
            {
                byName = new Dictionary<object, InjectionBinding>();
                _bindings[key] = byName;
            }
            byName[binding.name ?? NoName] = binding;
        }

        private void Rename(InjectionBinding binding, object previousName)
        {
            var byName = _bindings[(Type)binding.key];
            InjectionBinding stored;
            if (byName.TryGetValue(previousName ?? NoName, out stored) && stored == binding)
            {
                byName.Remove(previousName ?? NoName);
            }
            Store(binding);
        }
    }
}
