/*
 * Receives the result of a pending service call as an untyped object.
 */
namespace FluorineFx.Messaging.Api.Service
{
    public interface IPendingServiceCallback
    {
        void ResultReceived(object result);
    }
}
