// Stand-in for FluorineFx's FluorineFx.Messaging.Rtmp.RtmpHeader: type only.
namespace FluorineFx.Messaging.Rtmp
{
    public class RtmpHeader
    {
    }
}
