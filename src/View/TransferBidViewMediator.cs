/*
 * Connects TransferBidView to the app's signals. It feeds the view the club, team size, transfer
 * config and player updates, turns the view's bid and observe actions into request signals, and
 * handles their responses. View parameters decide what is shown: an aggregate plus a player load
 * the card strip and select that player, and a tab index picks the detail tab. Each response is
 * awaited with a one-shot listener added just before its request is dispatched. When a loaded list
 * turns out empty, the mediator switches to TransfermarketView.
 */
using System;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.Service;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View {
    public class TransferBidViewMediator : EventMediator {
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public ClubEntityChangedSignal ClubChangedSignal { get; set; }

        [Inject]
        public ConfigTransferChangedSignal ConfigTransferChangedSignal { get; set; }

        [Inject]
        public ConfigTransferRequestSignal ConfigTransferRequestSignal { get; set; }

        [Inject]
        public TransferPlayerEntityRequestSignal TransferPlayerEntityRequestSignal { get; set; }

        [Inject]
        public TransferPlayerEntityChangedSignal TransferPlayerEntityChangedSignal { get; set; }

        [Inject]
        public TransferWatchlistResponseSignal TransferWatchlistResponseSignal { get; set; }

        [Inject]
        public TransferWatchlistRequestSignal TransferWatchlistRequestSignal { get; set; }

        [Inject]
        public TransferPlayerObserveRequestSignal TransferPlayerObserveRequestSignal { get; set; }

        [Inject]
        public TransferPlayerObserveResponseSignal TransferPlayerObserveResponseSignal { get; set; }

        [Inject]
        public TransferPlayerBidRequestSignal TransferPlayerBidRequestSignal { get; set; }

        [Inject]
        public TransferPlayerBidResponseSignal TransferPlayerBidResponseSignal { get; set; }

        [Inject]
        public TeamAggregateChangedSignal TeamAggregateChangedSignal { get; set; }

        [Inject]
        public TransferBidView View { get; set; }

        [Inject]
        public GameTime GameTime { get; set; }

        /// <summary>
        /// Parameters without an aggregate: OnViewParamsChanged only applies the tab index, and the
        /// view's Show selects the player among the cards it already holds.
        /// </summary>
        public static ViewParams CreateViewParams(Type callingType, TransferPlayerEntity player, int tabIndex) {
            return new ViewParams(callingType) {{"Player", player}, {"tabIndex", tabIndex}};
        }

        /// <summary>
        /// Full parameters: the aggregate loads the cards, the config goes to the bid sheet and the
        /// first tab is selected.
        /// </summary>
        public static ViewParams CreateViewParams(Type callingType, TransferPlayerEntity player,
            TransfermarketAggregateVo vo, ConfigTransferEntity configTransfer) {
            var viewParams = new ViewParams(callingType) {
                {"Player", player}, {"aggregateVo", vo}, {"cfgTransfer", configTransfer}, {"tabIndex", 0}
            };
            return viewParams;
        }

        /// <summary>
        /// View.Init runs after the view's signals are subscribed. If the view is already shown,
        /// its current parameters are applied at once instead of waiting for a change.
        /// </summary>
        public override void OnRegister() {
            ConfigTransferChangedSignal.AddListener(OnConfigTransferChanged);

            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);

            View.ObserverPlayerSignal.AddListener(OnPlayerObserveClick);

            View.BidOnPlayerSignal.AddListener(OnPlayerBidClick);

            View.RegisterDragListeners();

            View.UpdateClub(DataStorage.Get<ClubEntity>());
            View.UpdateTeamSize(DataStorage.Get<TeamAggregate>().NumPlayers);

            ClubChangedSignal.AddListener(OnClubChanged);

            TeamAggregateChangedSignal.AddListener(OnTeamAggregateChanged);

            TransferPlayerEntityChangedSignal.AddListener(OnPlayerChanged);

            View.Init();

            if (View.IsShown) OnViewParamsChanged();
        }

        /// <summary>
        /// Also drops pending one-shot listeners for the watchlist and observe responses, so they
        /// no longer reach the view after removal.
        /// </summary>
        public override void OnRemove() {
            View.UnregisterDragListeners();

            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);

            View.ObserverPlayerSignal.RemoveListener(OnPlayerObserveClick);

            View.BidOnPlayerSignal.RemoveListener(OnPlayerBidClick);

            TransferWatchlistResponseSignal.RemoveListener(OnWatchlistReceived);

            TransferPlayerObserveResponseSignal.RemoveListener(OnPlayerObserveResponse);

            TransferPlayerEntityChangedSignal.RemoveListener(OnPlayerChanged);

            ConfigTransferChangedSignal.RemoveListener(OnConfigTransferChanged);

            TeamAggregateChangedSignal.RemoveListener(OnTeamAggregateChanged);

            ClubChangedSignal.RemoveListener(OnClubChanged);
        }

        /// <summary>
        /// The view is hidden through its canvas alpha until OnTransferAggregateReceived shows it
        /// again, so the old cards are not seen while the new list loads. The config is applied
        /// before the player is set.
        /// </summary>
        private void OnViewParamsChanged() {
            View.CanvasGroup.alpha = 0f;

            if (View.ViewParams.ContainsKey("cfgTransfer")) {
                View.SetConfigTransfer(View.ViewParams["cfgTransfer"] as ConfigTransferEntity);
            }

            if (View.ViewParams.ContainsKey("Player") && View.ViewParams.ContainsKey("aggregateVo")) {
                OnPlayerClicked(View.ViewParams["Player"] as TransferPlayerEntity,
                    View.ViewParams["aggregateVo"] as TransfermarketAggregateVo);
            }

            if (View.ViewParams.ContainsKey("tabIndex")) {
                View.SelectTab((int) View.ViewParams["tabIndex"]);
            }
        }

        /// <summary>
        /// The one-shot response listener is added before the request goes out, so a response
        /// dispatched at once is still caught.
        /// </summary>
        private void OnPlayerBidClick(TransferPlayerBidVo vo) {
            TransferPlayerBidResponseSignal.AddOnce(OnPlayerBidResponse);
            TransferPlayerBidRequestSignal.Dispatch(vo);
        }

        private void OnPlayerObserveClick(TransferPlayerObserveVo vo) {
            TransferPlayerObserveResponseSignal.AddOnce(OnPlayerObserveResponse);
            TransferPlayerObserveRequestSignal.Dispatch(vo);
        }

        /// <summary>
        /// On failure the card is reset to the player data in the response. On success the player
        /// entity, transfer config and watchlist are requested again; the watchlist reply updates
        /// the count and, in watchlist mode, reloads the cards without reselecting.
        /// </summary>
        private void OnPlayerBidResponse(TransferPlayerBidVo vo) {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok) {
                View.UpdatePlayer(vo.TransferPlayer);
                return;
            }

            TransferPlayerEntityRequestSignal.Dispatch(
                new TransferPlayerEntityRequestVo(vo.TransferPlayer.Id));

            ConfigTransferRequestSignal.Dispatch();
            TransferWatchlistResponseSignal.AddOnce(OnWatchlistAfterBidReceived);
            TransferWatchlistRequestSignal.Dispatch(new TransferWatchlistRequestVo(true));
        }

        /// <summary>
        /// On success the watchlist is fetched again; in watchlist mode its reply rebuilds the
        /// sorted list and reselects the previous position. When IsDeleted is set, the player
        /// entity is requested again as well.
        /// </summary>
        private void OnPlayerObserveResponse(TransferPlayerObserveVo vo) {
            if (vo.ServiceResponseCode != ServiceResponseCode.Ok) {
                View.UpdatePlayer(vo.TransferPlayer);
                return;
            }

            TransferWatchlistResponseSignal.AddOnce(OnWatchlistReceived);
            TransferWatchlistRequestSignal.Dispatch(new TransferWatchlistRequestVo(true));

            if (!vo.IsDeleted) return;

            TransferPlayerEntityRequestSignal.Dispatch(
                new TransferPlayerEntityRequestVo(vo.TransferPlayer.Id));
        }

        private void OnPlayerClicked(TransferPlayerEntity player, TransfermarketAggregateVo vo) {
            OnTransferAggregateReceived(vo);
            View.SetPlayer(player);
        }

        private void OnClubChanged(ClubEntityVo vo) {
            View.UpdateClub(vo.Club);
        }

        private void OnPlayerChanged(TransferPlayerEntityChangedVo vo) {
            if (vo.TransferPlayer == null) return;
            View.UpdatePlayer(vo.TransferPlayer);
        }

        /// <summary>
        /// A missing watchlist sets the count to 0 and loads nothing.
        /// </summary>
        private void OnWatchlistAfterBidReceived(TransferWatchlistChangedVo vo) {
            if (vo.WatchlistEntity == null) {
                View.SetWatchlistCount(0);
                return;
            }

            View.SetWatchlistCount(vo.WatchlistEntity.NumObserverPlayers);

            if (!View.IsWatchlist) return;

            OnTransferAggregateReceived(new TransfermarketAggregateVo(
                vo.WatchlistEntity.WatchListAsAggregate, View.IsWatchlist));
        }

        /// <summary>
        /// The list is sorted using the view's club Id and the current game time, then loaded with
        /// repaint so the selection stays at the same card position.
        /// </summary>
        private void OnWatchlistReceived(TransferWatchlistChangedVo vo) {
            if (vo.WatchlistEntity == null) {
                View.SetWatchlistCount(0);
                return;
            }

            View.SetWatchlistCount(vo.WatchlistEntity.NumObserverPlayers);

            if (!View.IsWatchlist) return;

            var date = GameTime.GetTime();
            var aggregate = vo.WatchlistEntity.GetSortedWatchlistAsAggregate(View.Club.Id, date);
            OnTransferAggregateReceived(new TransfermarketAggregateVo(aggregate, View.IsWatchlist), true);
        }

        /// <summary>
        /// The selected index is read before UpdateTeam, which may destroy and rebuild the cards.
        /// With repaint it is selected again, so index 2 stays 2 after a list of 4 shrinks to 3.
        /// </summary>
        private void OnTransferAggregateReceived(TransfermarketAggregateVo vo, bool withRepaint = false) {
            var aggregate = vo.Aggregate as TransfermarketAggregate;
            if (aggregate == null) return;

            var playerSelectedIndex = View.PlayerSelectedIndex;

            View.SetMode(vo.IsWatchlist);
            View.UpdateTeam(aggregate);

            if (withRepaint) {
                View.SelectPlayerAtIndex(playerSelectedIndex);
            }

            if (View.IsShown) View.CanvasGroup.alpha = 1f;

            // An empty list leaves nothing to show, so the mediator moves to the first tab of
            // TransfermarketView.
            if (aggregate.NumPlayers == 0) {
                ChangeViewSignal.Dispatch(
                    new ChangeViewVo(typeof (TransfermarketView),
                        TransfermarketViewMediator.CreateViewParamsForTabIndex(GetType(), 0)));
            }
        }

        private void OnTeamAggregateChanged(TeamAggregateVo vo) {
            View.UpdateTeamSize(vo.Team.NumPlayers);
        }

        private void OnConfigTransferChanged(ConfigTransferEntityVo vo) {
            View.SetConfigTransfer(vo.Config);
        }
    }
}
