// Stand-in for BestHTTP's BestHTTP.HTTPResponse: status and body of a finished request.
using System.Text;

namespace BestHTTP
{
    public class HTTPResponse
    {
        internal HTTPResponse(int statusCode, string message, byte[] data)
        {
            StatusCode = statusCode;
            Message = message;
            Data = data;
        }

        public int StatusCode { get; }

        /// <summary>The reason phrase of the status line.</summary>
        public string Message { get; }

        public bool IsSuccess => StatusCode >= 200 && StatusCode < 300;

        public byte[] Data { get; }

        public string DataAsText => Data == null ? null : Encoding.UTF8.GetString(Data);
    }
}
