namespace BestHTTP.Authentication
{
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Unknown is zero, so an unset scheme reads as Unknown.
        /// </summary>
        Unknown,

        /// <summary>
        /// User name and password sent as simple text, as base64 encoded string.
        /// </summary>
        Basic,

        /// <summary>
        /// Credentials are send with a MD5 hash.
        /// </summary>
        Digest
    }
}
