using System;

namespace BestHTTP
{
    /// <summary>
    /// This delegate will be called before a redirect request will be sent.
    /// </summary>
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, Uri redirectUri);
}
