/*
 * Four byte-backed header kinds with the values 0 to 3 in declaration order.
 */
namespace FluorineFx.Messaging.Rtmp
{
    public enum HeaderType : byte
    {
        HeaderNew,
        HeaderSameSource,
        HeaderTimerChange,
        HeaderContinue
    }
}
