/*
 * Top-level scope that is also a service provider and a service container, and again lists every
 * base of IBasicScope. Register is its one added operation, and ServiceProvider exposes a provider
 * as a property.
 */
using System.Collections;
using FluorineFx.Messaging.Api.Event;
using FluorineFx.Messaging.Api.Persistence;

namespace FluorineFx.Messaging.Api
{
    public interface IGlobalScope : IEnumerable, IEventDispatcher, IEventHandler, IEventListener, IEventObservable,
        IAttributeStore, IBasicScope, ICoreObject, IScope, IServiceProvider, IServiceContainer, IPersistable
    {
        void Register();
        IServiceProvider ServiceProvider { get; }
    }
}
