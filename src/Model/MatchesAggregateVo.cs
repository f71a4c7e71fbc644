/*
 * Wraps a MatchesAggregate as an aggregate-change message, exposing the same instance typed
 * through the settable Matches property.
 */
namespace ELVABEX.MVCS.Model
{
    public class MatchesAggregateVo : AggregateChangedVo
    {
        #region Constructor

        public MatchesAggregateVo(MatchesAggregate aggregate) : base(aggregate)
        {
            Matches = aggregate;
        }

        #endregion

        #region Properties

        public MatchesAggregate Matches { get; set; }

        #endregion
    }
}
