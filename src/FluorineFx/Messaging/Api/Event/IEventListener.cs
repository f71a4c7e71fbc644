/*
 * Receives IEvent notifications through NotifyEvent and returns nothing.
 */
namespace FluorineFx.Messaging.Api.Event
{
    public interface IEventListener
    {
        void NotifyEvent(IEvent evt);
    }
}
