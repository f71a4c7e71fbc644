/*
 * Finds IClient instances by id string or from an IMessage; HasClient tests for an id without
 * returning a client.
 */
using FluorineFx.Messaging.Messages;

namespace FluorineFx.Messaging.Api
{
    public interface IClientRegistry
    {
        bool HasClient(string id);
        IClient LookupClient(string id);
        IClient GetClient(string id);
        IClient GetClient(IMessage message);
    }
}
