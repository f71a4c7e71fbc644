namespace BestHTTP
{
    /// <summary>
    /// When the request(s) are done, this delegate will be called.
    /// </summary>
    /// <param name="originalRequest">The original request that this call is beconging to.</param>
    /// <param name="response">A new HTTPResponse instance that's represents the server's response to the request.</param>
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
