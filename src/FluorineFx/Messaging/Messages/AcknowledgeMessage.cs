/*
 * Creates an acknowledgement message stamped with a new hyphenated GUID and the current tick
 * count.
 */
using System;

namespace FluorineFx.Messaging.Messages
{
    public class AcknowledgeMessage : AsyncMessage
    {
        public  AcknowledgeMessage()
        {
            _messageId = Guid.NewGuid().ToString("D");
            _timestamp = Environment.TickCount;
        }
    }
}
