// Stand-in for StrangeIoC's injector.api: binder, binding and injector contracts as the game's
// context and the library's own binders use them.
using System;
using System.Collections.Generic;

namespace strange.extensions.injector.api
{
    public enum InjectionBindingScope
    {
        SINGLE_CONTEXT,
        CROSS_CONTEXT,
    }

    public enum InjectionBindingType
    {
        /// <summary>A new instance for every request.</summary>
        DEFAULT,
        /// <summary>One instance, created on the first request.</summary>
        SINGLETON,
        /// <summary>A given instance.</summary>
        VALUE,
    }

    public interface IInjectionBinding
    {
        object key { get; }
        object name { get; }
        object value { get; }
        InjectionBindingType type { get; }
        IInjectionBinding To<T>();
        IInjectionBinding To(Type type);
        IInjectionBinding ToSingleton();
        IInjectionBinding ToValue(object value);
        IInjectionBinding ToName(object name);
    }

    public interface IInjector
    {
        /// <summary>Creates an instance of the type (non-public constructors too) and injects it.</summary>
        object Instantiate(Type type, IDictionary<Type, object> values);

        /// <summary>
        /// Fills the target's [Inject] properties and runs its [PostConstruct] methods. Unnamed
        /// properties whose type is a key of <paramref name="values"/> take that value instead of a binding.
        /// </summary>
        object Inject(object target, IDictionary<Type, object> values = null);
    }

    public interface IInjectionBinder
    {
        IInjector injector { get; }
        IInjectionBinding Bind<T>();
        IInjectionBinding Bind(Type key);
        IInjectionBinding GetBinding(Type key, object name = null);
        T GetInstance<T>();
        T GetInstance<T>(object name);
        object GetInstance(Type key);
        object GetInstance(Type key, object name);
    }

    public class InjectionException : Exception
    {
        public InjectionException(string message) : base(message) { }
    }
}
