/*
 * Wraps a LeagueAggregate as an aggregate-change message, exposing the same instance typed through
 * the settable LeagueItems property.
 */
namespace ELVABEX.MVCS.Model
{
    public class LeagueAggregateVo : AggregateChangedVo
    {
        #region Constructor

        public LeagueAggregateVo(LeagueAggregate aggregate) : base(aggregate)
        {
            LeagueItems = aggregate;
        }

        #endregion

        #region Properties

        public LeagueAggregate LeagueItems { get; set; }

        #endregion
    }
}
