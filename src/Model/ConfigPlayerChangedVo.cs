/*
 * Carries a changed ConfigPlayerEntity to EntityChangedVo, adding no typed property.
 */
namespace ELVABEX.MVCS.Model
{
    public class ConfigPlayerChangedVo : EntityChangedVo
    {
        #region Constructor

        public ConfigPlayerChangedVo(ConfigPlayerEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
