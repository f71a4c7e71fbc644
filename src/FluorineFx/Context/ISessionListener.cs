/*
 * Notified when a session is created for an IClient and again when it is destroyed.
 */
using FluorineFx.Messaging.Api;

namespace FluorineFx.Context
{
    public interface ISessionListener
    {
        void SessionCreated(IClient client);
        void SessionDestroyed(IClient client);
    }
}
