/*
 * Carries a changed StatsPlayerEntity to EntityChangedVo, adding no typed property of its own.
 */
namespace ELVABEX.MVCS.Model
{
    public class StatsPlayerEntityChangedVo : EntityChangedVo
    {
        #region Constructor

        public StatsPlayerEntityChangedVo(StatsPlayerEntity entity) : base(entity)
        {
        }

        #endregion
    }
}
