// Stand-in for FluorineFx's FluorineFx.IO.AMFSerializer: writes an AMFMessage as an AMF0 packet.
// Header values are AMF0; body values are AMF3 behind the 0x11 marker when the message version is 3,
// else AMF0. Each header and body gets its real byte length and its own reference tables.
using System.IO;

namespace FluorineFx.IO
{
    public class AMFSerializer : AMFWriter
    {
        public AMFSerializer(Stream stream) : base(stream)
        {
        }

        public void WriteMessage(AMFMessage message)
        {
            ObjectEncoding bodyEncoding = message.Version == (ushort)ObjectEncoding.AMF3 ? ObjectEncoding.AMF3 : ObjectEncoding.AMF0;
            WriteShort(message.Version);
            WriteShort(message.HeaderCount);
            foreach (AMFHeader header in message.Headers)
            {
                WriteUTF(header.Name);
                WriteByte((byte)(header.MustUnderstand ? 1 : 0));
                WriteValueWithLength(ObjectEncoding.AMF0, header.Content);
            }
            WriteShort(message.BodyCount);
            foreach (AMFBody body in message.Bodies)
            {
                WriteUTF(body.Target);
                WriteUTF(body.Response ?? "null");
                WriteValueWithLength(bodyEncoding, body.Content);
            }
        }

        private void WriteValueWithLength(ObjectEncoding encoding, object value)
        {
            var buffer = new MemoryStream();
            var writer = new AMFWriter(buffer) { UseLegacyCollection = UseLegacyCollection };
            writer.WriteData(encoding, value);
            byte[] bytes = buffer.ToArray();
            WriteInt32(bytes.Length);
            WriteBytes(bytes);
        }
    }
}
