/*
 * Copies a stream from its current position to its end into a new byte array, reading 16 KB chunks
 * into a memory buffer until Read returns zero.
 */
using System.IO;

namespace ELVABEX.Tools
{
    class StreamUtils
    {
        public static byte[] ReadFullStream(Stream input)
        {
            byte[] buffer = new byte [16*1024];
            using (MemoryStream ms = new MemoryStream())
            {
                int read;
                while ((read = input.Read(buffer, 0, buffer.Length)) > 0)
                {
                    ms.Write(buffer, 0, read);
                }
                return ms.ToArray();
            }
        }
    }
}
