/*
 * Carries a changed FormationEntity to EntityChangedVo, adding no typed property.
 */
namespace ELVABEX.MVCS.Model
{
    public class FormationEntityChangedVo : EntityChangedVo
    {
        #region Constructor

        public FormationEntityChangedVo(FormationEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
