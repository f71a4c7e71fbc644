/*
 * Extends IEvent with an RTMP data-type byte, a settable RtmpHeader and a settable integer
 * timestamp.
 */
using FluorineFx.Messaging.Api.Event;

namespace FluorineFx.Messaging.Rtmp.Event
{
    public interface IRtmpEvent : IEvent
    {
        byte DataType { get; }
        RtmpHeader Header { get; set; }
        int Timestamp { get; set; }
    }
}
