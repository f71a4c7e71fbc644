namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// State of one match marker on the 1-on-1 cup path.
    /// </summary>
    public enum MarkerStatus
    {
        ActMatch,
        FutureMatch,
        OldMatchWon,
        OldMatchLost
    }
}
