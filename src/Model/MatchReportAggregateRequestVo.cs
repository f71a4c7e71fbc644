/*
 * Builds a RequestVo under the "MatchReportAggregate" key from a match id, and also keeps that id
 * as MatchId.
 */
namespace ELVABEX.MVCS.Model
{
    public class MatchReportAggregateRequestVo : RequestVo
    {
        public MatchReportAggregateRequestVo(string matchId)
            : base("MatchReportAggregate", matchId)
        {
            MatchId = matchId;
        }

        public string MatchId { get; set; }
    }
}
