/*
 * Carries a StatsClubEntity as an entity-change message; StatsClub holds the same instance typed
 * and is set only here.
 */
namespace ELVABEX.MVCS.Model
{
    public class StatsClubVo : EntityChangedVo
    {
        #region Constructor

        public StatsClubVo(StatsClubEntity entity) : base(entity)
        {
            StatsClub = entity;
        }

        #endregion

        #region Properties

        public StatsClubEntity StatsClub { get; private set; }

        #endregion
    }
}
