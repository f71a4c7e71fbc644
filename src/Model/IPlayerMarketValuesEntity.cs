namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A player card that also carries the market values of the player.
    /// </summary>
    public interface IPlayerMarketValuesEntity : IPlayerCardEntity
    {
        int SalesValue { get; }
        int SalesValueCurrent { get; }
        /// <summary>
        /// Days left in which the current sales value is reduced.
        /// </summary>
        int SalesValueReducedDays { get; }
    }
}
