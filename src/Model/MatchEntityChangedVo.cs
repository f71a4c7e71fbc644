/*
 * Carries a changed MatchEntity to EntityChangedVo, adding no typed property.
 */
namespace ELVABEX.MVCS.Model
{
    public class MatchEntityChangedVo : EntityChangedVo
    {
        #region Constructor

        public MatchEntityChangedVo(MatchEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
