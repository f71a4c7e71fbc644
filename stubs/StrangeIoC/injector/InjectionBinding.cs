// Stand-in for StrangeIoC's injector.impl.InjectionBinding: what a type (and name) resolves to.
using System;
using strange.extensions.injector.api;
using strange.framework.api;
using strange.framework.impl;

namespace strange.extensions.injector.impl
{
    public class InjectionBinding : Binding, IInjectionBinding
    {
        private readonly Action<InjectionBinding, object> _nameChanged;

        /// <param name="nameChanged">Told the previous name when ToName renames the binding.</param>
        public InjectionBinding(Type key, Action<InjectionBinding, object> nameChanged)
            : base(key, BindingConstraintType.ONE)
        {
            _nameChanged = nameChanged;
            type = InjectionBindingType.DEFAULT;
        }

        public InjectionBindingType type { get; private set; }

        public IInjectionBinding To<T>()
        {
            return To(typeof(T));
        }

        public IInjectionBinding To(Type type)
        {
            _value.Add(type);
            return this;
        }

        public IInjectionBinding ToSingleton()
        {
            if (type != InjectionBindingType.VALUE)
            {
                type = InjectionBindingType.SINGLETON;
            }
            return this;
        }

        public IInjectionBinding ToValue(object value)
        {
            type = InjectionBindingType.VALUE;
            _value.Add(value);
            return this;
        }

        public IInjectionBinding ToName(object name)
        {
            object previous = this.name;
            this.name = name;
            _nameChanged(this, previous);
            return this;
        }

        /// <summary>The class to create: the To type, or the key itself.</summary>
        internal Type ConcreteType
        {
            get { return value as Type ?? (Type)key; }
        }

        /// <summary>Stores the created singleton in place of its type.</summary>
        internal void SetInstance(object instance)
        {
            _value.Add(instance);
        }
    }
}
