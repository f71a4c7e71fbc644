/*
 * Carries a ConfigTransferEntity as an entity-change message and, unlike ConfigTransferChangedVo,
 * exposes it typed through the settable Config property.
 */
namespace ELVABEX.MVCS.Model
{
    public class ConfigTransferEntityVo : EntityChangedVo
    {
        #region Constructor

        public ConfigTransferEntityVo(ConfigTransferEntity entity) : base(entity)
        {
            Config = entity;
        }

        #endregion

        #region Properties

        public ConfigTransferEntity Config { get; set; }

        #endregion
    }
}
