namespace BestHTTP
{
    /// <summary>
    /// Used by HTTPRequest's UploadProgressChanged event. It reports the number of uploaded bytes that already sent to the server and the full length in bytes that expected to send.
    /// </summary>
    /// <param name="originalRequest">The request that this event is belonged to.</param>
    /// <param name="uploaded">The number of bytes that already processed(downloaded or uploaded).</param>
    /// <param name="uploadLength">The full length in bytes that expected to process.</param>
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
