/*
 * States whether an RTMP endpoint acts as the server or as the client.
 */
namespace FluorineFx.Messaging.Rtmp
{
    public enum RtmpMode
    {
        Server,
        Client
    }
}
