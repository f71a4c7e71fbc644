/*
 * Loads a club's user event history as one "v_user_event_history_list" element, looked up by the
 * row and shard parts of the club id. It then flattens the element's "cueh_list" array into
 * ClubUserEventEntity objects. The flat list, empty when nothing arrived, is dispatched before the
 * loading indicator stops and the club id, used as the exclusive key, is released.
 */
namespace ELVABEX.MVCS.Controller
{
    using System.Collections.Generic;
    using FluorineFx;
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using ELVABEX.MVCS.View;
    using strange.extensions.command.impl;

    public class DeliverClubUserEventHistoryAggregateCommand : RemoteCommand
    {
        private const string LoadingId = "deliverClubUserEventHistory";

        [Inject]
        public string ClubId { get; set; }

        [Inject]
        public ClubUserEventHistoryAggregateResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        public override void Execute()
        {
            if (!StartExclusive(this, this.ClubId)) return;
            
            this.ViewController.ShowLoading(LoadingId);
            this.Service.GetElement("v_user_event_history_list", Entity.ExtractRowId(this.ClubId), Entity.ExtractShardId(this.ClubId), this.OnResponse);
        }

        protected void OnResponse(EntitiesResponseVo vo)
        {
            var result = new List<ClubUserEventEntity>();
            if (vo.Entities.Count > 0)
            {
                foreach (Entity entity in vo.Entities)
                {
                    if (entity.Type != "v_user_event_history_list") continue;

                    // "cueh_list" is cast to an object array whose items must each be a FluorineFx
                    // ASObject. Each item becomes an entity typed "club_user_event".
                    object[] events = (object[])entity["cueh_list"];
                    foreach (ASObject obj in events)
                    {
                        result.Add(new ClubUserEventEntity("club_user_event", obj));
                    }
                }
            }

            this.ResponseSignal.Dispatch(result);
            ViewController.StopLoading(LoadingId);
            EndExclusive(this, this.ClubId);
        }

    } // class
} // namespace
