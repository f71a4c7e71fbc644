/*
 * Delivers per-player statistics as a StatsPlayerAggregate. A stored aggregate is reused when
 * DataStorage has one. Otherwise "statsPlayerSingle" is queried for the player within the stored
 * own club. OnResponse keeps "stats_player" entries that belong to RequestVo.PlayerId. It caches
 * the result only when those stats belong to the own club, then dispatches and releases the guard.
 */
using System.Collections.Generic;
using System.Linq;
using ELVABEX.MVCS.Service;
using strange.extensions.command.impl;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverStatsPlayerAggregateCommand : RemoteCommand
    {
        [Inject]
        public StatsPlayerAggregateChangedSignal ChangedSignal { get; set; }

        [Inject]
        public Model.IDataStorage DataStorage { get; set; }

        [Inject]
        public Model.StatsPlayerAggregateRequestVo RequestVo { get; set; }

        public override void Execute()
        {
            if(!StartExclusive(this, RequestVo.Id)) return;
            // The cache and the guard are both keyed on RequestVo.Id, so a stored aggregate is
            // found under the id it was stored with.
            var aggregate = DataStorage.Get<Model.StatsPlayerAggregate>(RequestVo.Id);
            if(aggregate == null)
            {
                // The query always sends the own club's row id, whichever player is asked for.
                Service.GetData("statsPlayerSingle",
                    new Dictionary<string, object>
                        {
                            {"club_id", Model.Entity.ExtractRowId(DataStorage.Get<Model.ClubEntity>().Id)},
                            {"player_id", Model.Entity.ExtractRowId(RequestVo.Id)},
                        },
                    OnResponse);
            }
            else
            {
                ChangedSignal.Dispatch(new Model.StatsPlayerAggregateChangedVo(aggregate));
                EndExclusive(this, RequestVo.Id);
            }
        }

        public void OnResponse(Service.EntitiesResponseVo vo)
        {
            var entities = new List<Model.StatsPlayerEntity>();
            foreach(var entity in vo.Entities)
            {
                if(entity.Type != "stats_player") continue;
                var statsPlayerEntity = new Model.StatsPlayerEntity(entity);
                // Filtered by PlayerId, a separate field from the Id used for the key and the
                // query.
                if(statsPlayerEntity.PlayerId != RequestVo.PlayerId) continue;

                entities.Add(statsPlayerEntity);
            }
            // Always built and dispatched, even with no matching entries.
            var aggregate = new Model.StatsPlayerAggregate(RequestVo.Id, entities.ToArray());
            
            // Only the first entry's ClubId is checked. Empty results and stats from another club
            // are never cached, so those requests always reach the service again.
            if(entities.Count > 0 && entities[0].ClubId == DataStorage.Get<Model.ClubEntity>().Id)
            {
				DataStorage.Add(aggregate);
            }
            ChangedSignal.Dispatch(new Model.StatsPlayerAggregateChangedVo(aggregate));
            EndExclusive(this, RequestVo.Id);
        }
    }
}
