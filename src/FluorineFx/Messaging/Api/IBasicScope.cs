/*
 * Core scope contract that joins enumeration, event dispatch, handling, listening and observing
 * with attribute storage and persistence. Each scope has a name, path, type and depth, and a
 * Parent whose presence HasParent reports. SyncRoot provides the object to lock on.
 */
using System.Collections;
using FluorineFx.Messaging.Api.Event;
using FluorineFx.Messaging.Api.Persistence;

namespace FluorineFx.Messaging.Api
{
    public interface IBasicScope : IEnumerable, IEventDispatcher, IEventHandler, IEventListener, IEventObservable,
        IAttributeStore, ICoreObject, IPersistable
    {
        bool HasParent { get; }
        IScope Parent { get; }
        int Depth { get; }
        string Name { get; }
        string Path { get; }
        string Type { get; }
        object SyncRoot { get; }
    }
}
