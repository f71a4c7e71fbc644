/*
 * Connects one ClubInfoWidget to the request and response signals that load the club named by its
 * "ClubId" view param. RequestEntities fires the club, league and stats requests together. The
 * club response then starts an account request, so account data always comes after club data. Each
 * response handler checks that the answer belongs to the club or account now shown, removes its
 * own listener once it does, and forwards the entity to the widget. Change signals are listened to
 * only for the logged-in user's own club or account, which keeps that view live.
 */
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(ClubInfoWidget))]
    public class ClubInfoWidgetMediator : strange.extensions.mediation.impl.Mediator
    {
        [Inject]
        public Controller.AccountEntityChangedSignal AccountEntityChangedSignal { get; set; }

        [Inject]
        public Controller.AccountEntityRequestSignal AccountEntityRequestSignal { get; set; }

        [Inject]
        public Controller.AccountEntityResponseSignal AccountEntityResponseSignal { get; set; }

        [Inject]
        public Controller.ClubEntityChangedSignal ClubEntityChangedSignal { get; set; }

        [Inject]
        public Controller.ClubEntityRequestSignal ClubEntityRequestSignal { get; set; }

        [Inject]
        public Controller.ClubEntityResponseSignal ClubEntityResponseSignal { get; set; }

        [Inject]
        public Model.IDataStorage DataStorage { get; set; }

        [Inject]
        public Model.IConfig GameConfig { get; set; }

        [Inject]
        public Controller.LeagueEntityChangedSignal LeagueEntityChangedSignal { get; set; }

        [Inject]
        public Controller.LeagueEntityRequestSignal LeagueEntityRequestSignal { get; set; }

        [Inject]
        public Controller.LeagueEntityResponseSignal LeagueEntityResponseSignal { get; set; }

        [Inject]
        public Controller.StatsClubResponseSignal StatsClubResponseSignal { get; set; }

        [Inject]
        public Controller.StatsClubRequestSignal StatsClubRequestSignal { get; set; }

        [Inject]
        public ClubInfoWidget View { get; set; }

        /// <summary>
        /// Loads at once only if the view is already shown; otherwise the first load comes from a
        /// view param change.
        /// </summary>
        public override void OnRegister()
        {
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);

            if (View.IsShown)
            {
                RequestEntities();
            }
        }

        /// <summary>
        /// Removes all eight listeners this mediator can add, including those already dropped after
        /// a matching response, so no signal calls into a removed view.
        /// </summary>
        public override void OnRemove()
        {
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);
            AccountEntityChangedSignal.RemoveListener(OnAccountEntityChanged);
            AccountEntityResponseSignal.RemoveListener(OnAccountEntityReceived);
            ClubEntityChangedSignal.RemoveListener(OnClubEntityChanged);
            ClubEntityResponseSignal.RemoveListener(OnClubEntityReceived);
            LeagueEntityChangedSignal.RemoveListener(OnLeagueEntityChanged);
            LeagueEntityResponseSignal.RemoveListener(OnLeagueEntityReceived);
            StatsClubResponseSignal.RemoveListener(OnStatsClubReceived);
        }

        /// <summary>
        /// The account id the pending account request was made for; responses for any other id are
        /// ignored.
        /// </summary>
        private string _requestedAccountId;

        private void RequestEntities()
        {
            if (!View.ViewParams.ContainsKey("ClubId"))
            {
                Debug.LogError("ClubId param is missing.");
                return;
            }

            string clubId = (string) View.ViewParams["ClubId"];

            // Club

            ClubEntityResponseSignal.AddListener(OnClubEntityReceived);
            // Each listener is added before its request is dispatched, so a response raised during
            // Dispatch itself is still received.
            ClubEntityRequestSignal.Dispatch(new Model.ClubEntityRequestVo(clubId));


            // League

            LeagueEntityResponseSignal.AddListener(OnLeagueEntityReceived);
            LeagueEntityRequestSignal.Dispatch(new Model.LeagueEntityRequestVo(clubId));


            // Stats

            StatsClubResponseSignal.AddListener(OnStatsClubReceived);
            StatsClubRequestSignal.Dispatch(new Model.StatsClubRequestVo(clubId));

            // Listen to changes if it's me

            if (clubId == DataStorage.Get<Model.ClubEntity>().Id)
            {
                // For the user's own club, later changes keep flowing into the view.
                ClubEntityChangedSignal.AddListener(OnClubEntityChanged);
                LeagueEntityChangedSignal.AddListener(OnLeagueEntityChanged);
            }
            else
            {
                // Make sure we don't listen to changes if it's not me
                ClubEntityChangedSignal.RemoveListener(OnClubEntityChanged);
                // This matters when the params switch from the user's club to another one: the
                // earlier listeners would otherwise keep pushing the user's data into this view.
                LeagueEntityChangedSignal.RemoveListener(OnLeagueEntityChanged);
            }
        }

        private void OnViewParamsChanged()
        {
            // Clearing the id first means an account response still pending for the previous club
            // no longer matches.
            _requestedAccountId = string.Empty;
            RequestEntities();
        }

        private void OnClubEntityChanged(Model.ClubEntityVo vo)
        {
            View.UpdateClubInfo(vo.Club);
        }

        private void OnClubEntityReceived(Model.ClubEntityVo vo)
        {
            // Response signals can carry entities for other clubs. Those are ignored, and the
            // listener stays until the shown club's own response arrives.
            if (vo.Club != null && vo.Club.Id == (string) View.ViewParams["ClubId"])
            {
                ClubEntityResponseSignal.RemoveListener(OnClubEntityReceived);

                View.UpdateClubInfo(vo.Club);

                // Don't try to get account info, because this club is just a dummy

                if (vo.Club.IsDummy)
                {
                    View.UpdateAccountInfo("-");
                }
                else
                {
                    // Kept so OnAccountEntityReceived can pick this answer out from the others.
                    _requestedAccountId = vo.Club.AccountId;

                    // If it's my own club, then keep listening

                    if (_requestedAccountId == DataStorage.Get<Model.AccountEntity>().Id)
                    {
                        AccountEntityChangedSignal.AddListener(OnAccountEntityChanged);
                    }
                    else
                    {
                        AccountEntityChangedSignal.RemoveListener(OnAccountEntityChanged);
                    }

                    // Trigger lookup

                    AccountEntityResponseSignal.AddListener(OnAccountEntityReceived);
                    AccountEntityRequestSignal.Dispatch(new Model.AccountEntityRequestVo(_requestedAccountId));
                }
            }
        }

        private void OnAccountEntityReceived(Model.AccountEntityVo vo)
        {
            if (vo.Account != null && vo.Account.Id == _requestedAccountId)
            {
                AccountEntityResponseSignal.RemoveListener(OnAccountEntityReceived);
                View.UpdateAccountInfo(vo.Account.Alias, vo.Account.Nickname);
            }
        }

        /// <summary>
        /// Subscribed only when the shown account is the user's own, so it forwards every change
        /// without an id check.
        /// </summary>
        private void OnAccountEntityChanged(Model.AccountEntityVo vo)
        {
            View.UpdateAccountInfo(vo.Account.Alias, vo.Account.Nickname);
        }

        private void OnLeagueEntityReceived(Model.LeagueEntityVo vo)
        {
            if (vo.ClubId == (string) View.ViewParams["ClubId"])
            {
                LeagueEntityResponseSignal.RemoveListener(OnLeagueEntityReceived);

                // A null league leaves the widget's league fields unchanged.
                if (vo.League != null)
                {
                    View.UpdateLeagueInfo(vo.League);
                }
            }
        }

        private void OnLeagueEntityChanged(Model.LeagueEntityVo vo)
        {
            View.UpdateLeagueInfo(vo.League);
        }

        /// <summary>
        /// The club id arrives next to the payload, not inside it. Null stats leave the stats
        /// slides unchanged.
        /// </summary>
        private void OnStatsClubReceived(string clubId, Model.StatsClubVo vo)
        {
            if (clubId == (string) View.ViewParams["ClubId"])
            {
                StatsClubResponseSignal.RemoveListener(OnStatsClubReceived);

                if (vo.StatsClub != null)
                {
                    View.UpdateStatsInfo(vo.StatsClub);
                }
            }
        }
    }
}
