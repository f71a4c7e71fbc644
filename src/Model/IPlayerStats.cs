namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// a proxy object to the various player stat objects 
    /// </summary>
    public interface IPlayerStats
    {
        /// <summary>
        /// Only the weekly stats are exposed through this proxy.
        /// </summary>
        VirtualPlayerStatsEntity StatsWeekly { get; }
    }
}
