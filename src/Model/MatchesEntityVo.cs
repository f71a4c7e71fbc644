/*
 * Carries a changed LeagueEntity with a club id, built the same way as LeagueEntityVo.
 */
namespace ELVABEX.MVCS.Model
{
    public class MatchesEntityVo : EntityChangedVo
    {
        #region Members

        /// <summary>
        /// Readonly backing field, so ClubId cannot change after construction, while League stays
        /// privately settable.
        /// </summary>
        private readonly string _clubId;

        #endregion

        #region Constructor

        public MatchesEntityVo(string clubId, LeagueEntity entity) : base(entity)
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
