/*
 * Builds a "stats_club" request and also exposes the club id as a writable ClubId.
 */
namespace ELVABEX.MVCS.Model
{
    public class StatsClubRequestVo : RequestVo
    {
        public StatsClubRequestVo(string clubId)
            : base("stats_club", clubId)
        {
            ClubId = clubId;
        }

        public string ClubId { get; set; }
    }
}
