/*
 * Delivers the club entity for RequestVo.Id. It comes from DataStorage when cached, or otherwise
 * through GetElement with the type, row and shard parts of the id. Results go out on
 * ResponseSignal wrapped in a ClubEntityVo, which holds null when no club was found. A fetched
 * club is not added to DataStorage here.
 */
namespace ELVABEX.MVCS.Controller
{
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using strange.extensions.command.impl;
    using UnityEngine;

    public class DeliverClubEntityCommand : RemoteCommand
    {
        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public ClubEntityResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ClubEntityRequestVo RequestVo { get; set; }

        public DeliverClubEntityCommand() { }

        public override void Execute()
        {
            if (!StartExclusive(this, RequestVo.Id)) return;

            var clubEntity = DataStorage.Get<ClubEntity>(RequestVo.Id);
            if (clubEntity == null)
            {
                var shardId = Entity.ExtractShardId(RequestVo.Id);
                // An id with no shard part cannot be requested, so an error is logged and a null
                // club is dispatched at once.
                if (string.IsNullOrEmpty(shardId))
                {
                    Debug.LogError("DeliverTeamAggregate >> no ccode for " + RequestVo.Id);
                    ResponseSignal.Dispatch(new ClubEntityVo(null));
                    return;
                }

                Service.GetElement(Entity.ExtractType(RequestVo.Id), Entity.ExtractRowId(RequestVo.Id), shardId, OnResponse);
            }
            else
            {
                ResponseSignal.Dispatch(new ClubEntityVo(clubEntity));
                EndExclusive(this, RequestVo.Id);
            }
        }

        protected void OnResponse(EntitiesResponseVo responseVo)
        {
            ClubEntity clubEntity = null;
            if (responseVo.Entities.Count > 0)
            {
                // Only the first entity is read, and both "club" and "licenced_club" types are
                // accepted as a ClubEntity.
                Precondition.Check(responseVo.Entities[0].Type == "club" || responseVo.Entities[0].Type == "licenced_club");
                clubEntity = new ClubEntity(responseVo.Entities[0]);
            }

            ResponseSignal.Dispatch(new ClubEntityVo(clubEntity));
            EndExclusive(this, RequestVo.Id);
        }

    } // class
} // namespace
