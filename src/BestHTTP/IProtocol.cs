namespace BestHTTP
{
    /// <summary>
    /// Represents a protocol for the HTTPHost to different connections.
    /// </summary>
    public interface IProtocol
    {
        /// <summary>
        /// Contract for a connection's protocol: closed state plus event handling.
        /// </summary>
        bool IsClosed { get; }

        void HandleEvents();
    }
}
