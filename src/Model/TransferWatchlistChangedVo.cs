/*
 * Carries a TransferWatchlistEntity as an entity-change message, with a flag the creator sets to
 * ask for dispatching every entity on receive.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransferWatchlistChangedVo : EntityChangedVo
    {
        #region Constructor

        public TransferWatchlistChangedVo(TransferWatchlistEntity entity, bool dispatchEveryEntityOnReceive = false) : base(entity)
        {
            WatchlistEntity = entity;
            DispatchEveryEntityOnReceive = dispatchEveryEntityOnReceive;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Defaults to false when the constructor argument is omitted; it cannot change after
        /// construction.
        /// </summary>
        public bool DispatchEveryEntityOnReceive { get; private set; }

        public TransferWatchlistEntity WatchlistEntity { get; set; }

        #endregion
    }
}
