/*
 * Delivers a club's roster as a TeamAggregate, using a stored one when present or asking the
 * service, on the club's shard, for all player elements whose club_id matches. Execute and
 * OnResponse share the exclusive lock on RequestVo.Id and a loading indicator keyed by LoadingId.
 * The remote path shows the indicator, and OnResponse stops it before dispatching ResponseSignal
 * and ending exclusivity.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using strange.extensions.signal.impl;
using UnityEngine;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverTeamAggregateCommand : RemoteCommand
    {
        /// <summary>
        /// Key shared by ShowLoading and StopLoading so both calls address the same indicator.
        /// </summary>
        private const string LoadingId = "deliverTeamAggregate";

        [Inject]
        public IDataStorage DataStorage { get; set; }
        
        [Inject]
        public TeamAggregateResponseSignal ResponseSignal { get; set; }

        [Inject]
        public TeamAggregateRequestVo RequestVo { get; set; }
        
        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute()
        {
            if (!StartExclusive(this, RequestVo.Id))
                return;

            TeamAggregate entity = DataStorage.Get<TeamAggregate>(RequestVo.Id);

            if (entity == null)
            {
                // The shard id taken from the club id selects the server, and an empty one makes
                // the command dispatch a null aggregate at once.
                string serverRef = Entity.ExtractShardId(RequestVo.ClubId);

                if (string.IsNullOrEmpty(serverRef))
                {
                    Debug.LogError("DeliverTeamAggregate >> no ccode for " + RequestVo.ClubId);
                    ResponseSignal.Dispatch(new TeamAggregateVo(null));
                    return;
                }

                ViewController.ShowLoading(LoadingId);
                Service.GetElements(PlayerEntity.TYPE, serverRef, new Dictionary<string, object>
                {
                    {"club_id", Entity.ExtractRowId(RequestVo.ClubId)}
                }, OnResponse);
            }
            else
            {
                ResponseSignal.Dispatch(new TeamAggregateVo(entity));
                
                RemoteCommand.EndExclusive(this, RequestVo.Id);
            }
        }

        public void OnResponse(EntitiesResponseVo responseVo)
        {                                  
            TeamAggregate entity = null;

            // An empty response still dispatches, with a null aggregate.
            if (responseVo.Entities.Count > 0)
            {
                List<BasePlayerEntity> players = new List<BasePlayerEntity>();
                foreach (Entity responseEntity in responseVo.Entities)
                {
                    // Entities of other types are skipped rather than rejected.
                    if (responseEntity.Type != PlayerEntity.TYPE)
                        continue;
                    
                    PlayerEntity player = new PlayerEntity(responseEntity);

                    // no valid response; wait for another response which occurs when response for team changed
                    if (player.ClubId != RequestVo.ClubId)
                    {
                        // Returning here keeps the loading indicator shown and the id held
                        // exclusively, so only a later response whose players all match closes
                        // this request.
                        return;
                    }

                    players.Add(player);
                }

                // Example: a response with three matching players gives a TeamAggregate for
                // RequestVo.ClubId holding those three.
                entity = new TeamAggregate(RequestVo.ClubId, players.ToArray());
            }

            ViewController.StopLoading(LoadingId);
            ResponseSignal.Dispatch(new TeamAggregateVo(entity));
            RemoteCommand.EndExclusive(this, RequestVo.Id);
        }
    }
}
