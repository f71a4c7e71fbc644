// Stand-in for FluorineFx's FluorineFx.IO.AMFMessage: an AMF packet (version, headers, bodies).
using System.Collections.Generic;

namespace FluorineFx.IO
{
    public class AMFMessage
    {
        private readonly List<AMFHeader> _headers = new List<AMFHeader>();
        private readonly List<AMFBody> _bodies = new List<AMFBody>();

        public AMFMessage()
        {
        }

        /// <summary>The version is the object encoding: 0 (AMF0) or 3 (AMF3 values).</summary>
        public AMFMessage(ushort version)
        {
            Version = version;
        }

        public ushort Version { get; set; }

        public IList<AMFHeader> Headers => _headers;

        public IList<AMFBody> Bodies => _bodies;

        public int HeaderCount => _headers.Count;

        public int BodyCount => _bodies.Count;

        public void AddHeader(AMFHeader header)
        {
            _headers.Add(header);
        }

        public void AddBody(AMFBody body)
        {
            _bodies.Add(body);
        }

        public AMFHeader GetHeaderAt(int index)
        {
            return _headers[index];
        }

        public AMFBody GetBodyAt(int index)
        {
            return _bodies[index];
        }
    }
}
