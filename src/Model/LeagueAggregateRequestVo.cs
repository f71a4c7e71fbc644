/*
 * Builds a RequestVo with the key "LeagueAggregate" and the club id as its id.
 */
namespace ELVABEX.MVCS.Model
{
    public class LeagueAggregateRequestVo : RequestVo
    {
        public LeagueAggregateRequestVo(string clubId)
            : base("LeagueAggregate", clubId)
        {
        }
    }
}
