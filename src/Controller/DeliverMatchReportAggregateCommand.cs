/*
 * Loads the match report for one match and dispatches it as a MatchReportAggregate, possibly null.
 * Execute guards on MatchId, shows a loading indicator and calls the "matchReport" service.
 * OnResponse turns each returned entity into a typed model by its Type. It builds the aggregate
 * from them, dispatches it, then stops the indicator and releases the guard.
 */
using System.Collections.Generic;

namespace ELVABEX.MVCS.Controller
{
    public class DeliverMatchReportAggregateCommand : RemoteCommand
    {
        /// <summary>
        /// Shared by ShowLoading and StopLoading so the two calls refer to the same indicator.
        /// </summary>
        private const string LoadingId = "deliverMatchReportAggregate";


        [Inject]
        public MatchReportAggregateResponseSignal ResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        [Inject]
        public Model.MatchReportAggregateRequestVo RequestVo { get; set; }


        public override void Execute()
        {
            if (StartExclusive(this, RequestVo.MatchId))
            {
                ViewController.ShowLoading(LoadingId);
                // The service receives only the row part of the match id.
                Service.GetData("matchReport",
                new Dictionary<string, object>
                       {
                           { "matchId", Model.Entity.ExtractRowId(RequestVo.MatchId) }, 
                       },
                OnResponse);
            }
        }

        protected void OnResponse(Service.EntitiesResponseVo vo)
        {
            Model.MatchReportAggregate aggregate = null;
            // An empty response skips aggregation, so a Vo wrapping null is dispatched.
            if (vo.Entities.Count > 0)
            {
                Model.MatchEntity match = null;
                var clubs = new List<Model.IClubEntity>();
                var formations = new List<Model.FormationEntity>();
                var keyEvents = new List<Model.KeyEventEntity>();
                var players = new List<Model.BasePlayerEntity>();

                foreach (Model.Entity entity in vo.Entities)
                {
                    switch (entity.Type)
                    {
                        case "club":
                            clubs.Add(new Model.ClubEntity(entity));
                            break;
                        // Both formation types map to FormationEntity, so plain and licenced
                        // formations share one list.
                        case "formation_base":
                        case "licenced_formation_base":
                            formations.Add(new Model.FormationEntity(entity));
                            break;
                        case "keyevent":
                            keyEvents.Add(new Model.KeyEventEntity(entity));
                            break;
                        case "match":
                            // If more than one "match" entity arrives, the last one wins. If none
                            // arrives, the aggregate gets a null match.
                            match = new Model.MatchEntity(entity);
                            break;
                        case "player":
                            players.Add(new Model.PlayerEntity(entity));
                            break;
                        case "licenced_club":
                            clubs.Add(new Model.LicencedClubEntity(entity));
                            break;
                        case "licenced_player":
                            players.Add(new Model.LicencedPlayerEntity(entity));
                            // Types not listed in the switch are ignored.
                            break;
                    }
                }

                aggregate = new Model.MatchReportAggregate(match, clubs, formations, keyEvents, players);
            }

            // Unlike the match-list commands, this dispatches before stopping the loading
            // indicator.
            ResponseSignal.Dispatch(new Model.MatchReportAggregateVo(aggregate));
            ViewController.StopLoading(LoadingId);

            EndExclusive(this, RequestVo.MatchId);
        }
    }
}
