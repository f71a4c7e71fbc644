// Stand-in for StrangeIoC's mediation.impl.MediationBinder: on registration injects the view and its
// child views (inactive ones too) and attaches, injects and registers the bound mediators.
using System;
using System.Collections.Generic;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using strange.framework.api;
using strange.framework.impl;
using UnityEngine;

namespace strange.extensions.mediation.impl
{
    public class MediationBinder : IMediationBinder
    {
        private readonly IInjector _injector;

        private readonly Dictionary<Type, MediationBinding> _bindings = new Dictionary<Type, MediationBinding>();

        // Keyed by reference: a destroyed engine object compares equal to null.
        private readonly Dictionary<IView, List<Mediator>> _mediators =
            new Dictionary<IView, List<Mediator>>(ReferenceEqualityComparer.Instance);

        public MediationBinder(IInjector injector)
        {
            _injector = injector;
        }

        public IMediationBinding Bind<T>()
        {
            return Bind(typeof(T));
        }

        public IMediationBinding Bind(Type viewType)
        {
            MediationBinding binding;
            if (!_bindings.TryGetValue(viewType, out binding))
            {
                binding = new MediationBinding(viewType);
                _bindings[viewType] = binding;
            }
            return binding;
        }

        public void Trigger(MediationEvent evt, IView view)
        {
            if (evt == MediationEvent.AWAKE)
            {
                Register(view);
            }
            else
            {
                Remove(view);
            }
        }

        private void Register(IView view)
        {
            if (view.registeredWithContext)
            {
                return;
            }
            view.registeredWithContext = true;
            var behaviour = view as MonoBehaviour;
            if (behaviour != null)
            {
                // Children first, so the parent's mediator finds them ready.
                foreach (View child in behaviour.GetComponentsInChildren<View>(true))
                {
                    if (!ReferenceEquals(child, view))
                    {
                        Register(child);
                    }
                }
            }
            _injector.Inject(view);
            MediationBinding binding;
            if (behaviour == null || !_bindings.TryGetValue(view.GetType(), out binding) || binding.value == null)
            {
                return;
            }
            var mediators = new List<Mediator>();
            _mediators[view] = mediators;
            // StrangeIoC instead binds the view's type in the injection binder while the mediator
            // is injected, along with any abstraction type given through ToAbstraction. In this
            // stub, only unnamed mediator properties of exactly the view's runtime type receive
            // the view.
            var values = new Dictionary<Type, object> { { view.GetType(), view } };
            foreach (Type mediatorType in (object[])binding.value)
            {
                var mediator = (Mediator)behaviour.gameObject.AddComponent(mediatorType);
                _injector.Inject(mediator, values);
                mediators.Add(mediator);
                mediator.OnRegister();
            }
        }

        private void Remove(IView view)
        {
            if (!view.registeredWithContext)
            {
                return;
            }
            view.registeredWithContext = false;
            List<Mediator> mediators;
            if (!_mediators.TryGetValue(view, out mediators))
            {
                return;
            }
            _mediators.Remove(view);
            foreach (Mediator mediator in mediators)
            {
                mediator.OnRemove();
                if (mediator != null)
                {
                    UnityEngine.Object.Destroy(mediator);
                }
            }
        }

        private sealed class MediationBinding : Binding, IMediationBinding
        {
            public MediationBinding(Type viewType)
                : base(viewType, BindingConstraintType.MANY)
            {
            }

            public IMediationBinding To<T>()
            {
                return To(typeof(T));
            }

            public IMediationBinding To(Type mediatorType)
            {
                _value.Add(mediatorType);
                return this;
            }
        }
    }
}
