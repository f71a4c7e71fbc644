/*
 * Builds a "stats_player" request with an empty id, stores PlayerId, and then sets Id from
 * StatsPlayerAggregate.BuildId of that player id.
 */
namespace ELVABEX.MVCS.Model
{
    public class StatsPlayerAggregateRequestVo : RequestVo
    {
        public StatsPlayerAggregateRequestVo(string playerId)
            : base("stats_player", string.Empty)
        {
            PlayerId = playerId;
            Id = StatsPlayerAggregate.BuildId(PlayerId);
        }

        public string PlayerId { get; private set; }
    }
}
