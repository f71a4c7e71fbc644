// Stand-in for StrangeIoC's command.impl.SignalCommandBinder: binds a signal (as a singleton) to
// commands; each dispatch creates the commands, injects the signal's arguments by the signal's
// type parameters, and executes them.
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.injector.api;
using strange.extensions.signal.api;
using strange.framework.api;
using strange.framework.impl;

namespace strange.extensions.command.impl
{
    public class SignalCommandBinder : ICommandBinder
    {
        private readonly IInjectionBinder _injectionBinder;

        private readonly Dictionary<Type, SignalCommandBinding> _bindings = new Dictionary<Type, SignalCommandBinding>();

        public SignalCommandBinder(IInjectionBinder injectionBinder)
        {
            _injectionBinder = injectionBinder;
        }

        public ICommandBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public ICommandBinding Bind(Type signalType)
        {
            SignalCommandBinding binding;
            if (_bindings.TryGetValue(signalType, out binding))
            {
                return binding;
            }
            if (_injectionBinder.GetBinding(signalType) == null)
            {
                _injectionBinder.Bind(signalType).ToSingleton();
            }
            var signal = (IBaseSignal)_injectionBinder.GetInstance(signalType);
            binding = new SignalCommandBinding(signalType);
            binding.Listener = (s, args) => OnDispatch(binding, s, args);
            signal.AddListener(binding.Listener);
            _bindings[signalType] = binding;
            return binding;
        }

        private void OnDispatch(SignalCommandBinding binding, IBaseSignal signal, object[] args)
        {
            var commandTypes = (object[])binding.value;
            if (binding.IsOnce)
            {
                _bindings.Remove((Type)binding.key);
                signal.RemoveListener(binding.Listener);
            }
            if (commandTypes == null)
            {
                return;
            }
            List<Type> types = signal.GetTypes();
            var values = new Dictionary<Type, object>();
            for (int i = 0; i < types.Count; i++)
            {
                // Two arguments of the same type leave only the later one here, while StrangeIoC's
                // SignalCommandBinder throws a SignalException for that signal.
                values[types[i]] = args[i];
            }
            foreach (Type commandType in (object[])commandTypes.Clone())
            {
                var command = (ICommand)_injectionBinder.injector.Instantiate(commandType, values);
                command.Execute();
                if (!command.retain)
                {
                    command.Release();
                }
            }
        }

        private sealed class SignalCommandBinding : Binding, ICommandBinding
        {
            public SignalCommandBinding(Type signalType)
                : base(signalType, BindingConstraintType.MANY)
            {
            }

            public Action<IBaseSignal, object[]> Listener { get; set; }

            public bool IsOnce { get; private set; }

            public ICommandBinding To<T>()
            {
                return To(typeof(T));
            }

            public ICommandBinding To(Type commandType)
            {
                _value.Add(commandType);
                return this;
            }

            public ICommandBinding Once()
            {
                IsOnce = true;
                return this;
            }
        }
    }
}
