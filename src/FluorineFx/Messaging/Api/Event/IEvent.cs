/*
 * An event with its category, a payload object and a settable listener source; HasSource reports
 * whether a source is present.
 */
namespace FluorineFx.Messaging.Api.Event
{
    public interface IEvent
    {
        EventType EventType { get; }
        object Object { get; }
        bool HasSource { get; }
        IEventListener Source { get; set; }
    }
}
