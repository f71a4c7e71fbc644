/*
 * Adds and removes services keyed by System.Type, on top of IServiceProvider lookup. Both
 * operations have an overload that takes a promote flag.
 */
namespace FluorineFx.Messaging.Api
{
    public interface IServiceContainer : IServiceProvider
    {
        void AddService(System.Type serviceType, object service);
        void AddService(System.Type serviceType, object service, bool promote);
        void RemoveService(System.Type serviceType);
        void RemoveService(System.Type serviceType, bool promote);
    }
}
