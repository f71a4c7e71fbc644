/*
 * Internal reasons for retrying a request; None is value zero and the default.
 */
namespace BestHTTP
{
    internal enum RetryCauses
    {
        None,
        Reconnect,
        Authenticate,
        ProxyAuthenticate,
    }

}
