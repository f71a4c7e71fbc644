namespace BestHTTP
{
    /// <summary>
    /// Will be called before the headers are sent. At this point you can modify the request's headers and all additional headers (Cookie, Authentication, Proxy) are set.
    /// </summary>
    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);
}
