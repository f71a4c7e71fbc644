/*
 * Carries a changed ConfigGeneralEntity to EntityChangedVo, adding no typed property.
 */
namespace ELVABEX.MVCS.Model
{
    public class ConfigGeneralChangedVo : EntityChangedVo
    {
        #region Constructor

        public ConfigGeneralChangedVo(ConfigGeneralEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
