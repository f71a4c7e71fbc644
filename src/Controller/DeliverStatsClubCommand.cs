/*
 * Loads club statistics and dispatches them, possibly null, together with the requested club id.
 * The guard is keyed on RequestVo.Id, while the "stats_club" query uses the shard and row parts of
 * RequestVo.ClubId.
 */
using JetBrains.Annotations;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverStatsClubCommand : RemoteCommand
    {
        [Inject]
        public Model.StatsClubRequestVo RequestVo { get; set; }

        [Inject]
        public StatsClubResponseSignal ResponseSignal { get; set; }

        public override void Execute()
        {
            if(StartExclusive(this, RequestVo.Id))
            {
                // The shard is taken from ClubId, so the query reaches the club's own shard.
                Service.GetElements("stats_club",
                    Model.Entity.ExtractShardId(RequestVo.ClubId),
                    new System.Collections.Generic.Dictionary<string, object>
						{
							{ "club_id", Model.Entity.ExtractRowId(RequestVo.ClubId)},
						},
                    OnResponse);
            }
        }

        [PublicAPI]
        protected void OnResponse(Service.EntitiesResponseVo vo)
        {
            Model.StatsClubEntity stats = null;
            if (vo.Entities.Count > 0)
            {
                // Only the first entity is read. It must be of type "stats_club".
                Precondition.Check(vo.Entities[0].Type == "stats_club");

                stats = new Model.StatsClubEntity(vo.Entities[0]);
            }
            // ClubId goes first so listeners can match the stats to the club they asked about.
            ResponseSignal.Dispatch(RequestVo.ClubId,new Model.StatsClubVo(stats));
            EndExclusive(this, RequestVo.Id);
        }
    }
}
