/*
 * Carries a TransferHistoryEntity as an entity-change message, exposing the same instance typed
 * through the settable TransferHistoryEntity property, besides the base entity.
 */
namespace ELVABEX.MVCS.Model
{
    public class TransferHistoryEntityChangedVo : EntityChangedVo
    {
        #region Constructor

        public TransferHistoryEntityChangedVo(TransferHistoryEntity entity) : base(entity)
        {
            TransferHistoryEntity = entity;
        }

        #endregion

        #region Properties

        public TransferHistoryEntity TransferHistoryEntity { get; set; }

        #endregion
    }
}
