/*
 * Carries a changed MatchesUpcomingAggregate plus a club id; the aggregate is reachable only
 * through the base Aggregate property, typed IAggregate.
 */
namespace ELVABEX.MVCS.Model
{
    public class MatchesUpcomingChangedVo : AggregateChangedVo
    {
        #region Constructor

        public MatchesUpcomingChangedVo(MatchesUpcomingAggregate aggregate, string clubId) : base(aggregate)
        {
            ClubId = clubId;
        }

        #endregion

        #region Properties

        public string ClubId { get; private set; }

        #endregion
    }
}
