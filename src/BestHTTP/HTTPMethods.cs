namespace BestHTTP
{
    /// <summary>
    /// HTTP Methods that a HTTPRequest can use.
    /// </summary>
    public enum HTTPMethods : byte { Get, Head, Post, Put, Delete, Patch }
}
