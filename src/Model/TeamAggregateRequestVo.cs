/*
 * Builds a "v_datastorageplayer" request with an empty id, stores ClubId, and then replaces Id
 * with TeamAggregate.BuildId of that club id.
 */
namespace ELVABEX.MVCS.Model
{
    public class TeamAggregateRequestVo : RequestVo
    {
        public TeamAggregateRequestVo(string clubId)
            : base("v_datastorageplayer", string.Empty)
        {
            ClubId = clubId;
            Id = TeamAggregate.BuildId(ClubId);
        }

        public string ClubId { get; private set; }
    }
}
