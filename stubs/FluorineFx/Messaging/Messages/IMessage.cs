// Stand-in for FluorineFx's FluorineFx.Messaging.Messages.IMessage: type only.
namespace FluorineFx.Messaging.Messages
{
    public interface IMessage
    {
    }
}
