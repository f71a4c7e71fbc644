/*
 * Invokes an IServiceCall against an IScope or directly on a service object, and returns a bool
 * either way.
 */
namespace FluorineFx.Messaging.Api.Service
{
    public interface IServiceInvoker
    {
        bool Invoke(IServiceCall call, IScope scope);
        bool Invoke(IServiceCall call, object service);
    }
}
