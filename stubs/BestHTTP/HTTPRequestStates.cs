// Stand-in for BestHTTP's BestHTTP.HTTPRequestStates: the life-cycle states of a request.
namespace BestHTTP
{
    public enum HTTPRequestStates
    {
        Initial,
        Queued,
        Processing,
        Finished,
        Error,
        Aborted,
        ConnectionTimedOut,
        TimedOut
    }
}
