namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// The stages of a 1-on-1 match, in the order they are passed.
    /// </summary>
    public enum MatchStatusType
    {
        PreMatch,
        Matchmaking,
        WaitingForOpponent,
        MatchRunning,
        PostMatch,
        DecideByTime
    }
}
