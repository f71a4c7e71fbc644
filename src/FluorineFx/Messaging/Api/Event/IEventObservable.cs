/*
 * Keeps IEventListener subscribers that can be added and removed, and returns them as an untyped
 * ICollection.
 */
using System.Collections;

namespace FluorineFx.Messaging.Api.Event
{
    public interface IEventObservable
    {
        void AddEventListener(IEventListener listener);
        void RemoveEventListener(IEventListener listener);
        ICollection GetEventListeners();
    }
}
