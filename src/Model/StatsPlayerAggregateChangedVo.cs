/*
 * Carries a changed StatsPlayerAggregate to AggregateChangedVo, adding no typed property of its
 * own.
 */
namespace ELVABEX.MVCS.Model
{
    public class StatsPlayerAggregateChangedVo : AggregateChangedVo
    {
        #region Constructor

        public StatsPlayerAggregateChangedVo(StatsPlayerAggregate aggregate) : base(aggregate)
        {
        }

        #endregion
    }
}
