/*
 * Supplies PlayerListWidget with a club and its team aggregate for the ClubId in the view params.
 * Each params change clears the cached pair and requests both, and UpdateView pushes them to the
 * widget only once both have arrived. When the viewed club is the ClubEntity held in DataStorage,
 * it also subscribes to club, player and team change signals so later edits reach the list. For
 * any other club those subscriptions are dropped. Clicking a player opens PlayerDetailView.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.context.api;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(PlayerListWidget))]
    public class PlayerListWidgetMediator : Mediator
    {
        /// <summary>
        /// This is a cache of the latest club and team for the viewed club. Both are cleared on
        /// each params change so data from an earlier club is never paired with the new one.
        /// </summary>
        private ClubEntity _club;
        private TeamAggregate _team;

        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public ClubEntityChangedSignal ClubEntityChangedSignal { get; set; }

        [Inject]
        public ClubEntityRequestSignal ClubEntityRequestSignal { get; set; }

        [Inject]
        public ClubEntityResponseSignal ClubEntityResponseSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public PlayerEntityChangedSignal PlayerChangedSignal { get; set; }

        [Inject]
        public TeamAggregateChangedSignal TeamAggregateChangedSignal { get; set; }

        [Inject]
        public TeamAggregateRequestSignal TeamAggregateRequestSignal { get; set; }

        [Inject]
        public TeamAggregateResponseSignal TeamAggregateResponseSignal { get; set; }

        [Inject]
        public PlayerListWidget View { get; set; }

        public override void OnRegister()
        {
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            View.PlayerClicked.AddListener(PlayerClicked);

            if (View.IsShown)
            {
                OnViewParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            View.PlayerClicked.RemoveListener(PlayerClicked);

            ClubEntityChangedSignal.RemoveListener(OnClubChanged);
            ClubEntityResponseSignal.RemoveListener(OnClubReceived);
            PlayerChangedSignal.RemoveListener(OnPlayerChanged);
            TeamAggregateChangedSignal.RemoveListener(OnTeamAggregateChanged);
            TeamAggregateResponseSignal.RemoveListener(OnTeamAggregateReceived);
        }

        private void OnViewParamsChanged()
        {
            // Without a ClubId the method logs and returns, leaving the earlier cache and
            // subscriptions in place.
            if (!View.ViewParams.ContainsKey("ClubId"))
            {
                Debug.LogError("ClubId param is missing.");
                return;
            }

            _club = null;
            _team = null;

            var clubId = (string)View.ViewParams["ClubId"];

            // The response listeners stay attached until a response for this ClubId arrives. Null
            // responses or responses for another club, such as a late reply for a previous club,
            // are skipped.
            ClubEntityResponseSignal.AddListener(OnClubReceived);
            ClubEntityRequestSignal.Dispatch(new ClubEntityRequestVo(clubId));

            TeamAggregateResponseSignal.AddListener(OnTeamAggregateReceived);
            TeamAggregateRequestSignal.Dispatch(new TeamAggregateRequestVo(clubId));

            // Live updates are wired only when the viewed club matches the club id in DataStorage.
            var playerClubId = DataStorage.Get<ClubEntity>().Id;
            if (clubId == playerClubId)
            {
                ClubEntityChangedSignal.AddListener(OnClubChanged);
                PlayerChangedSignal.AddListener(OnPlayerChanged);
                TeamAggregateChangedSignal.AddListener(OnTeamAggregateChanged);
            }
            else
            {
                // Removing the listeners here unsubscribes them when the view switches from that
                // club to another.
                ClubEntityChangedSignal.RemoveListener(OnClubChanged);
                PlayerChangedSignal.RemoveListener(OnPlayerChanged);
                TeamAggregateChangedSignal.RemoveListener(OnTeamAggregateChanged);
            }
        }

        private void OnClubChanged(ClubEntityVo vo)
        {
            // Change signals overwrite the cache without a club check, because they are only
            // subscribed while the stored club is being viewed.
            _club = vo.Club;
            UpdateView();
        }

        private void OnClubReceived(ClubEntityVo vo)
        {
            if (vo.Club == null)
            {
                return;
            }

            // Responses for another club are ignored, and the listener stays attached for the
            // matching one.
            if ((string)View.ViewParams["ClubId"] != vo.Club.Id)
            {
                return;
            }

            ClubEntityResponseSignal.RemoveListener(OnClubReceived);

            _club = vo.Club;
            UpdateView();
        }

        private void OnPlayerChanged(PlayerEntityVo vo)
        {
            // The player bypasses the cache and goes straight to the widget. The as-cast yields
            // null for a player that does not implement IPlayerMarketValuesEntity.
            View.UpdatePlayer(vo.Player as IPlayerMarketValuesEntity);
        }

        private void OnTeamAggregateReceived(TeamAggregateVo vo)
        {
            if (vo.Team == null)
            {
                return;
            }

            if ((string)View.ViewParams["ClubId"] != vo.Team.ClubId)
            {
                return;
            }

            // Detached only after a matching team arrives, so one request is served by one
            // accepted response.
            TeamAggregateResponseSignal.RemoveListener(OnTeamAggregateReceived);

            _team = vo.Team;
            UpdateView();
        }

        private void OnTeamAggregateChanged(TeamAggregateVo vo)
        {
            _team = vo.Team;
            UpdateView();
        }

        private void UpdateView()
        {
            // Nothing is drawn until both the club and the team are known, whichever arrives
            // first.
            if (_club != null && _team != null)
            {
                View.UpdateTeam(_club, _team);
            }
        }

        private void PlayerClicked(IBasePlayerEntity player)
        {
            var playerDetailViewParams = new ViewParams(GetType());
            // The detail view receives the clicked player object and its club id under "ClubId".
            playerDetailViewParams.Add("Player", player);
            playerDetailViewParams.Add("ClubId", player.ClubId);

            var vo = new ChangeViewVo(typeof(PlayerDetailView), playerDetailViewParams, player.ClubId, false);
            ChangeViewSignal.Dispatch(vo);
        }
    }
}
