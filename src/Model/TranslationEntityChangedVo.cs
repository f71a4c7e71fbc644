/*
 * Carries a changed TranslationEntity to EntityChangedVo; built exactly like TranslationChangedVo.
 */
namespace ELVABEX.MVCS.Model
{
    public class TranslationEntityChangedVo : EntityChangedVo
    {
        #region Constructor

        public TranslationEntityChangedVo(TranslationEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
