// Stand-in for FluorineFx's FluorineFx.Messaging.Api.IScope: type only (named by the scope interfaces in src).
namespace FluorineFx.Messaging.Api
{
    public interface IScope
    {
    }
}
