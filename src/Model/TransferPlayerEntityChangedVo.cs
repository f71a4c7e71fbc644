/*
 * Carries a TransferPlayerEntity as an entity-change message, plus a flag telling whether the
 * player was on the watch list.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransferPlayerEntityChangedVo : EntityChangedVo
    {
        #region Constructor

        public TransferPlayerEntityChangedVo(TransferPlayerEntity entity, bool wasOnWatchList = false) : base(entity)
        {
            TransferPlayer = entity;
            WasOnWatchList = wasOnWatchList;
        }

        #endregion

        #region Properties

        /// <summary>
        /// False unless the creator passes true; fixed once construction ends.
        /// </summary>
        public bool WasOnWatchList { get; private set; }

        public TransferPlayerEntity TransferPlayer { get; set; }

        #endregion
    }
}
