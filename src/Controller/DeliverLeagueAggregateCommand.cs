/*
 * Builds the league table for the club given by Vo.Id. For the player's own club, the stored
 * LeagueEntity supplies Ccode, season, layer and division. For another club, LeagueRequestSignal
 * asks for that club's league, and OnLeagueEntityResponse waits for the matching answer. Both
 * paths then call RequestLeagueAggregate, and OnLeagueAggregateResponse accepts the rows only when
 * exactly ClubsPerLeague arrive. The _league field carries the filter values between these steps
 * and must be set before the aggregate response is read.
 */
namespace ELVABEX.MVCS.Controller
{
    using System.Collections.Generic;
    using ELVABEX.MVCS.Model;
    using ELVABEX.MVCS.Service;
    using ELVABEX.MVCS.View;
    using strange.extensions.command.impl;
    using UnityEngine;

    public class DeliverLeagueAggregateCommand : RemoteCommand
    {
        [Inject]
        public LeagueAggregateResponseSignal AggregateResponseSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public LeagueEntityRequestSignal LeagueRequestSignal { get; set; }

        [Inject]
        public LeagueEntityResponseSignal LeagueResponseSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        [Inject]
        public LeagueAggregateRequestVo Vo { get; set; }

        private const string LoadingId = "deliverLeagueAggregate";

        private LeagueEntity _league;

        public DeliverLeagueAggregateCommand(){}

        public override void Execute()
        {
            if (!StartExclusive(this, this.Vo.Id)) return;

            // The own club must be stored in DataStorage, because its id decides which path is
            // taken.
            ClubEntity myClub = this.DataStorage.Get<ClubEntity>();
            if (this.Vo.Id == myClub.Id)
            {
                _league = this.DataStorage.Get<LeagueEntity>();
                if (_league != null)
                {
                    this.ViewController.ShowLoading(LoadingId);
                    RequestLeagueAggregate(_league.Ccode, _league.Season, _league.Layer, _league.Division);
                }
                else
                {
                    // With no stored league, the own club gets a null aggregate at once and no
                    // loading indicator is shown.
                    this.AggregateResponseSignal.Dispatch(new LeagueAggregateVo(null));
                    EndExclusive(this, this.Vo.Id);
                }
            }
            else
            {
                this.ViewController.ShowLoading(LoadingId);
                // The listener is attached before the request is dispatched, so an answer
                // delivered during Dispatch is not missed.
                LeagueResponseSignal.AddListener(OnLeagueEntityResponse);
                LeagueRequestSignal.Dispatch(new LeagueEntityRequestVo(this.Vo.Id));
            }
        }

        /// <summary>
        /// Ccode is passed as the shard argument of GetElements, and season, layer and division
        /// become filters.
        /// </summary>
        private void RequestLeagueAggregate(string ccode, int season, int layer, int division)
        {
            this.Service.GetElements(
                "league",
                ccode,
                new Dictionary<string, object>
                {
                    { "season", season },
                    { "layer", layer },
                    { "division", division }
                },
                OnLeagueAggregateResponse);
        }

        private void OnLeagueEntityResponse(LeagueEntityVo vo)
        {
            // Answers for other clubs are ignored and the listener stays attached; a null league
            // for this club ends the command with a null aggregate, as for the own club.
            if (vo.League == null && vo.ClubId == this.Vo.Id)
            {
                LeagueResponseSignal.RemoveListener(OnLeagueEntityResponse);
                ViewController.StopLoading(LoadingId);
                AggregateResponseSignal.Dispatch(new LeagueAggregateVo(null));
                EndExclusive(this, this.Vo.Id);
                return;
            }

            if (vo.League == null || vo.League.ClubId != this.Vo.Id)
            {
                return;
            }

            // The listener is detached once the matching league arrives, so later answers for this
            // club do not start a second aggregate request.
            LeagueResponseSignal.RemoveListener(OnLeagueEntityResponse);

            _league = vo.League;
            RequestLeagueAggregate(_league.Ccode, _league.Season, _league.Layer, _league.Division);
        }

        public void OnLeagueAggregateResponse(EntitiesResponseVo vo)
        {
            LeagueAggregate aggregate = null;
            if (vo.Entities.Count > 0)
            {
                int count = 0;
                // The array has room for one full league of LivetableAggregate.ClubsPerLeague
                // entries.
                LeagueEntity[] items = new LeagueEntity[LivetableAggregate.ClubsPerLeague];
                foreach (var entity in vo.Entities)
                {
                    if (entity.Type != "league") continue;
                    LeagueEntity item = new LeagueEntity(entity);
                    // A row is kept only when its season, layer and division all equal those of
                    // _league, so rows from other divisions are dropped even if the server
                    // returned them.
                    if (item.Season == _league.Season && item.Layer == _league.Layer && item.Division == _league.Division)
                    {
                        items[count++] = item;
                    }
                }

                // Any other count logs an error and sends a null aggregate; for example, a table
                // one club short is rejected.
                if (count == LivetableAggregate.ClubsPerLeague)
                {
                    aggregate = new LeagueAggregate(items);
                }
                else
                {
                    Debug.LogError("DeliverLeagueAggregateCommand.InconsistentLeague");
                }
            }

            // Both paths that reach this method showed the loading indicator first, so stopping it
            // here pairs with that ShowLoading call.
            ViewController.StopLoading(LoadingId);
            AggregateResponseSignal.Dispatch(new LeagueAggregateVo(aggregate));
            EndExclusive(this, this.Vo.Id);
        }

    } // class
} // namespace
