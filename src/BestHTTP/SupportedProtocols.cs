namespace BestHTTP
{
    /// <summary>
    /// Supported protocols.
    /// </summary>
    public enum SupportedProtocols
    {
        /// <summary>
        /// Unknown is value zero, so an unset field reads as Unknown.
        /// </summary>
        Unknown,
        HTTP
    }
}
