/*
 * Carries a changed ConfigTransferEntity to EntityChangedVo, adding no typed property of its own.
 */
namespace ELVABEX.MVCS.Model
{
    public class ConfigTransferChangedVo : EntityChangedVo
    {
        #region Constructor

        public ConfigTransferChangedVo(ConfigTransferEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
