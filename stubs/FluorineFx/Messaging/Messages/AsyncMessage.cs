// Stand-in for FluorineFx's FluorineFx.Messaging.Messages.AsyncMessage: only the id and timestamp
// fields that AcknowledgeMessage sets.
namespace FluorineFx.Messaging.Messages
{
    public class AsyncMessage : IMessage
    {
        protected string _messageId;
        protected long _timestamp;
    }
}
