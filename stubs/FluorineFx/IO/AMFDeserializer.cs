// Stand-in for FluorineFx's FluorineFx.IO.AMFDeserializer: reads an AMF0 packet into an AMFMessage.
// The length fields are not relied on (-1 is allowed); reference tables restart per header and body.
using System.IO;

namespace FluorineFx.IO
{
    public class AMFDeserializer : AMFReader
    {
        public AMFDeserializer(Stream stream) : base(stream)
        {
        }

        public AMFMessage ReadAMFMessage()
        {
            AMFMessage message = new AMFMessage(ReadUInt16());
            int headerCount = ReadUInt16();
            for (int i = 0; i < headerCount; i++)
            {
                string name = ReadUTF();
                bool mustUnderstand = ReadByte() != 0;
                ReadInt32(); // length
                ResetReferences();
                message.AddHeader(new AMFHeader(name, mustUnderstand, ReadData()));
            }
            int bodyCount = ReadUInt16();
            for (int i = 0; i < bodyCount; i++)
            {
                string target = ReadUTF();
                string response = ReadUTF();
                ReadInt32(); // length
                ResetReferences();
                message.AddBody(new AMFBody(target, response, ReadData()));
            }
            return message;
        }
    }
}
