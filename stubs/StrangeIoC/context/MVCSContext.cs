// Stand-in for StrangeIoC's context.impl.MVCSContext: a context with an injection binder, a signal
// command binder, a mediation binder and an implicit binder, and the context's own bindings.
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.implicitBind.api;
using strange.extensions.implicitBind.impl;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;
using strange.extensions.mediation.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace strange.extensions.context.impl
{
    public class MVCSContext : Context
    {
        public MVCSContext(MonoBehaviour view) : base(view)
        {
        }

        public IInjectionBinder injectionBinder { get; set; }

        public ICommandBinder commandBinder { get; set; }

        public IMediationBinder mediationBinder { get; set; }

        public IImplicitBinder implicitBinder { get; set; }

        protected override void addCoreComponents()
        {
            injectionBinder = new InjectionBinder();
            commandBinder = new SignalCommandBinder(injectionBinder);
            mediationBinder = new MediationBinder(injectionBinder.injector);
            // The game's types are in the assembly of the concrete context.
            implicitBinder = new ImplicitBinder(injectionBinder, mediationBinder, GetType().Assembly);
        }

        protected override void instantiateCoreComponents()
        {
            injectionBinder.Bind<IContext>().ToValue(this).ToName(ContextKeys.CONTEXT);
            injectionBinder.Bind<GameObject>().ToValue(contextView).ToName(ContextKeys.CONTEXT_VIEW);
        }

        public override void AddView(object view)
        {
            mediationBinder.Trigger(MediationEvent.AWAKE, (IView)view);
        }

        public override void RemoveView(object view)
        {
            mediationBinder.Trigger(MediationEvent.DESTROYED, (IView)view);
        }
    }
}
