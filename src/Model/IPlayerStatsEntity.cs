namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A player together with his stats, as the stats overview reads it.
    /// </summary>
    public interface IPlayerStatsEntity : IBasePlayerEntity, IPlayerStats
    {
    }
}
