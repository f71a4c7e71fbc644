/*
 * RTMP connection states; Connect is declared first, so it is value zero and the default.
 */
namespace FluorineFx.Messaging.Rtmp
{
    public enum RtmpState
    {
        Connect,
        Handshake,
        Connected,
        Error,
        Disconnected
    }
}
