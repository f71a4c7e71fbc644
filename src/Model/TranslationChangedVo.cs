/*
 * Carries a changed TranslationEntity to EntityChangedVo, adding no typed property.
 */
namespace ELVABEX.MVCS.Model
{
    public class TranslationChangedVo : EntityChangedVo
    {
        #region Constructor

        public TranslationChangedVo(TranslationEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
