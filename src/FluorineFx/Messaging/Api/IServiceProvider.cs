/*
 * Project-local interface, not System.IServiceProvider; it returns a service object for a
 * System.Type.
 */
namespace FluorineFx.Messaging.Api
{
    public interface IServiceProvider
    {
        object GetService(System.Type serviceType);
    }
}
