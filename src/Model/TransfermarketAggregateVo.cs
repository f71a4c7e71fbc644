/*
 * Wraps a TransfermarketAggregate as an aggregate-change message, also marking whether the
 * aggregate is a watch list.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransfermarketAggregateVo : AggregateChangedVo
    {
        #region Constructor

        public TransfermarketAggregateVo(TransfermarketAggregate aggregate, bool isWatchlist = false) : base(aggregate)
        {
            TransferPlayers = aggregate;
            IsWatchlist = isWatchlist;
        }

        #endregion

        #region Properties

        /// <summary>
        /// False unless the creator passes true; set only in the constructor, unlike
        /// TransferPlayers.
        /// </summary>
        public bool IsWatchlist { get; private set; }

        public TransfermarketAggregate TransferPlayers { get; set; }

        #endregion
    }
}
