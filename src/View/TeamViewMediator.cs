using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// Loads the squad of the club given by the "ClubId" view param, or the user's own club when
    /// the param is missing (the menu opens the team without params). Club and team arrive as
    /// separate responses and the list is drawn once both are held.
    /// </summary>
    [Mediates(typeof(TeamView))]
    public class TeamViewMediator : Mediator
    {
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
        public TeamView View { get; set; }

        public override void OnRegister()
        {
            var labels = new List<string>();
            foreach (var property in TeamViewItem.Properties)
            {
                labels.Add((string) property["label"]);
            }
            View.Init(labels);

            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            View.PlayerClicked.AddListener(OnPlayerClicked);

            if (View.IsShown)
            {
                OnViewParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            View.PlayerClicked.RemoveListener(OnPlayerClicked);

            ClubEntityChangedSignal.RemoveListener(OnClubChanged);
            ClubEntityResponseSignal.RemoveListener(OnClubReceived);
            PlayerChangedSignal.RemoveListener(OnPlayerChanged);
            TeamAggregateChangedSignal.RemoveListener(OnTeamAggregateChanged);
            TeamAggregateResponseSignal.RemoveListener(OnTeamAggregateReceived);
        }

        private string ClubId
        {
            get
            {
                return View.ViewParams != null && View.ViewParams.ContainsKey("ClubId")
                           ? (string) View.ViewParams["ClubId"]
                           : DataStorage.Get<ClubEntity>().Id;
            }
        }

        private void OnViewParamsChanged()
        {
            _club = null;
            _team = null;

            var clubId = ClubId;

            // Listeners are added before dispatch so a synchronous response is not missed.
            ClubEntityResponseSignal.AddListener(OnClubReceived);
            ClubEntityRequestSignal.Dispatch(new ClubEntityRequestVo(clubId));

            TeamAggregateResponseSignal.AddListener(OnTeamAggregateReceived);
            TeamAggregateRequestSignal.Dispatch(new TeamAggregateRequestVo(clubId));

            // Live changes are followed only for the user's own club.
            if (clubId == DataStorage.Get<ClubEntity>().Id)
            {
                ClubEntityChangedSignal.AddListener(OnClubChanged);
                PlayerChangedSignal.AddListener(OnPlayerChanged);
                TeamAggregateChangedSignal.AddListener(OnTeamAggregateChanged);
            }
            else
            {
                ClubEntityChangedSignal.RemoveListener(OnClubChanged);
                PlayerChangedSignal.RemoveListener(OnPlayerChanged);
                TeamAggregateChangedSignal.RemoveListener(OnTeamAggregateChanged);
            }
        }

        private void OnClubChanged(ClubEntityVo vo)
        {
            _club = vo.Club;
            UpdateView();
        }

        private void OnClubReceived(ClubEntityVo vo)
        {
            // Responses for other clubs share this signal; the listener stays for the own one.
            if (vo.Club == null || vo.Club.Id != ClubId)
            {
                return;
            }

            ClubEntityResponseSignal.RemoveListener(OnClubReceived);

            _club = vo.Club;
            UpdateView();
        }

        private void OnPlayerChanged(PlayerEntityVo vo)
        {
            View.UpdatePlayer(vo.Player as IPlayerMarketValuesEntity);
        }

        private void OnTeamAggregateReceived(TeamAggregateVo vo)
        {
            if (vo.Team == null || vo.Team.ClubId != ClubId)
            {
                return;
            }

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
            // The club is stored first, as UpdateTeam writes the squad size and spirit from it.
            if (_club != null && _team != null)
            {
                View.UpdateClub(_club);
                View.UpdateTeam(_team);
            }
        }

        private void OnPlayerClicked(IPlayerMarketValuesEntity player)
        {
            // The list's sort goes along, so the detail view pages through the players in the
            // same order.
            var sortOrder = View.SortOrder;
            var playerDetailViewParams = PlayerDetailsViewMediator.CreateViewParams(GetType(), player, sortOrder.Prop, sortOrder.Type, sortOrder.Descending);

            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(PlayerDetailView), playerDetailViewParams, player.ClubId, false));
        }
    }
}
