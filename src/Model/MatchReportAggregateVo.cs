/*
 * Wraps a MatchReportAggregate as an aggregate-change message, exposing the same instance typed
 * through the settable MatchReport property.
 */
namespace ELVABEX.MVCS.Model
{
    public class MatchReportAggregateVo : AggregateChangedVo
    {
        #region Constructor

        public MatchReportAggregateVo(MatchReportAggregate aggregate) : base(aggregate)
        {
            MatchReport = aggregate;
        }

        #endregion

        #region Properties

        public MatchReportAggregate MatchReport { get; set; }
        #endregion
    }
}
