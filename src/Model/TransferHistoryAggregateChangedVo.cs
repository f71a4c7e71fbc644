/*
 * Wraps a TransferHistoryAggregate as an aggregate-change message, exposing the same instance
 * typed through the settable HistoryAggregate property, besides the base Aggregate.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransferHistoryAggregateChangedVo : AggregateChangedVo
    {
        #region Constructor

        public TransferHistoryAggregateChangedVo(TransferHistoryAggregate aggregate)
            : base(aggregate)
        {
            HistoryAggregate = aggregate;
        }

        #endregion

        #region Properties

        public TransferHistoryAggregate HistoryAggregate { get; set; }

        #endregion
    }
}
