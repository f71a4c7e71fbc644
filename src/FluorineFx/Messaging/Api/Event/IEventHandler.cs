/*
 * Takes an IEvent and returns a bool from HandleEvent.
 */
namespace FluorineFx.Messaging.Api.Event
{
    public interface IEventHandler
    {
        bool HandleEvent(IEvent evt);
    }
}
