// Stand-in for FluorineFx's FluorineFx.Messaging.Api.ICoreObject: type only (named by the scope interfaces in src).
namespace FluorineFx.Messaging.Api
{
    public interface ICoreObject
    {
    }
}
