namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// Proxy or value object to store local client settings.
    /// </summary>
    public interface IPlayerPreferences
    {
        /// <summary>
        /// Local client settings. Every property can be both read and written.
        /// </summary>
        bool ClarificationAccepted { set; get; }
        string LanguageCode { get; set; }
        string Username { get; set; }
        int HintedUserEventDeletion { get; set; }
        int ServerId { get; set; }
    }
}
