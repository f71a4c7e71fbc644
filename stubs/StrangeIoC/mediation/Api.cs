// Stand-in for StrangeIoC's mediation.api: views and the mediation binder.
using System;

namespace strange.extensions.mediation.api
{
    public interface IView
    {
        /// <summary>Whether a view that finds no context waits for the first one.</summary>
        bool requiresContext { get; set; }

        /// <summary>Set once the view has been injected (and mediated) by a context.</summary>
        bool registeredWithContext { get; set; }
    }

    public enum MediationEvent
    {
        /// <summary>The view registers: it is injected and its mediators are attached.</summary>
        AWAKE,
        /// <summary>The view goes away: its mediators are removed.</summary>
        DESTROYED,
    }

    public interface IMediationBinding
    {
        IMediationBinding To<T>();
        IMediationBinding To(Type mediatorType);
    }

    public interface IMediationBinder
    {
        IMediationBinding Bind<T>();
        IMediationBinding Bind(Type viewType);
        void Trigger(MediationEvent evt, IView view);
    }
}
