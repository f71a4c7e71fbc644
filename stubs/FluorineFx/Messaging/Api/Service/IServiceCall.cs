// Stand-in for FluorineFx's FluorineFx.Messaging.Api.Service.IServiceCall: type only.
namespace FluorineFx.Messaging.Api.Service
{
    public interface IServiceCall
    {
    }
}
