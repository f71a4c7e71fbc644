namespace BestHTTP
{
    /// <summary>
    /// Used by HTTPRequest's DownloadProgressChanged event. It reports the number of downloaded(uploaded) bytes that already received(sent) by the server (or client) and the full length in bytes that expected to receive(sent) by the server(client).
    /// </summary>
    /// <param name="originalRequest">The request that this event is belonged to.</param>
    /// <param name="downloaded">The number of bytes that already processed(downloaded or uploaded).</param>
    /// <param name="downloadLength">The full length in bytes that expected to process.</param>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, int downloaded, int downloadLength);
}
