namespace ELVABEX.MVCS.Model
{
    /// <summary>
    /// A league's table of twelve rows: the LivetableAggregate of type "league".
    /// </summary>
    public class LeagueAggregate : LivetableAggregate
    {
        public LeagueAggregate(LeagueEntity[] items) : base(items, TypeLeague)
        {
        }
    }
}
