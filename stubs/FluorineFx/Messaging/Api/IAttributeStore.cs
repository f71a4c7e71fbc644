// Stand-in for FluorineFx's FluorineFx.Messaging.Api.IAttributeStore: type only (named by the scope interfaces in src).
namespace FluorineFx.Messaging.Api
{
    public interface IAttributeStore
    {
    }
}
