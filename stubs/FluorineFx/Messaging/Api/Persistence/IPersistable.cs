// Stand-in for FluorineFx's FluorineFx.Messaging.Api.Persistence.IPersistable: type only.
namespace FluorineFx.Messaging.Api.Persistence
{
    public interface IPersistable
    {
    }
}
