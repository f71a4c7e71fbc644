/*
 * Carries a changed LeagueEntity together with a club id given by the creator.
 */
namespace ELVABEX.MVCS.Model
{
    public class LeagueEntityVo : EntityChangedVo
    {
        #region Members

        /// <summary>
        /// Readonly backing field, so ClubId cannot change after construction, unlike League.
        /// </summary>
        private readonly string _clubId;

        #endregion

        #region Constructor

        public LeagueEntityVo(string clubId, LeagueEntity entity) : base(entity)
        {
            _clubId = clubId;
            League = entity;
        }

        #endregion

        #region Properties

        public string ClubId
        {
            get { return _clubId; }
        }

        public LeagueEntity League { get; private set; }

        #endregion
    }
}
