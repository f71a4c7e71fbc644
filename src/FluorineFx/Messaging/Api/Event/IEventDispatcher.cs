/*
 * Single entry point for dispatching an IEvent; it returns nothing.
 */
namespace FluorineFx.Messaging.Api.Event
{
    public interface IEventDispatcher
    {
        void DispatchEvent(IEvent evt);
    }
}
