/*
 * Builds a RequestVo with the key "league" and the club id as its id.
 */
namespace ELVABEX.MVCS.Model
{
    public class LeagueEntityRequestVo : RequestVo
    {
        public LeagueEntityRequestVo(string clubId)
            : base("league", clubId)
        {
        }
    }
}
