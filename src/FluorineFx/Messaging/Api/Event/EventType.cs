/*
 * Eight event categories, with SYSTEM first at value zero; IEvent exposes one of them through its
 * EventType property.
 */
namespace FluorineFx.Messaging.Api.Event
{
    public enum EventType
    {
        SYSTEM,
        STATUS,
        SERVICE_CALL,
        SHARED_OBJECT,
        STREAM_CONTROL,
        STREAM_DATA,
        CLIENT,
        SERVER
    }
}
