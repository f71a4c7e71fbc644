/*
 * Builds a RequestVo with the key "stats_player" and the id the caller passes in.
 */
namespace ELVABEX.MVCS.Model
{
    public class StatsPlayerEntityRequestVo : RequestVo
    {
        public StatsPlayerEntityRequestVo(string id)
            : base("stats_player", id)
        {
        }
    }
}
