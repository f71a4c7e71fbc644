// Stand-in for FluorineFx's FluorineFx.IO.AMFBody: one call or reply of an AMF packet.
namespace FluorineFx.IO
{
    public class AMFBody
    {
        public AMFBody(string target, string response, object content)
        {
            Target = target;
            Response = response;
            Content = content;
        }

        /// <summary>Request: "Service.method"; reply: "&lt;response of the request&gt;/onResult".</summary>
        public string Target { get; set; }

        /// <summary>Request: the id the reply is matched by; reply: usually "null".</summary>
        public string Response { get; set; }

        public object Content { get; set; }
    }
}
