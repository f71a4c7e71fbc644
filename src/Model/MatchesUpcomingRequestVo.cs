/*
 * Builds a "MatchesUpcomingAggregate" request from a club id and also exposes that id as ClubId.
 */
namespace ELVABEX.MVCS.Model
{
    public class MatchesUpcomingRequestVo : RequestVo
    {
        public MatchesUpcomingRequestVo(string clubId)
            : base("MatchesUpcomingAggregate", clubId)
        {
            ClubId = clubId;
        }

        public string ClubId { get; private set; }
    }
}
