/*
 * Carries a changed ConfigLangEntity to EntityChangedVo, adding no typed property.
 */
namespace ELVABEX.MVCS.Model
{
    public class ConfigLangChangedVo : EntityChangedVo
    {
        #region Constructor

        public ConfigLangChangedVo(ConfigLangEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
