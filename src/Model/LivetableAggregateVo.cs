/*
 * Wraps a LivetableAggregate as an aggregate-change message; the typed property holding it is
 * named LeagueItems, and it is settable.
 */
namespace ELVABEX.MVCS.Model
{
    public class LivetableAggregateVo : AggregateChangedVo
    {
        #region Constructor

        public LivetableAggregateVo(LivetableAggregate aggregate) : base(aggregate)
        {
            LeagueItems = aggregate;
        }

        #endregion

        #region Properties

        public LivetableAggregate LeagueItems { get; set; }

        #endregion
    }
}
