/*
 * Connects TransfermarketView to the application's request, response and change signals. On
 * register it caches the club, passes it to the view, subscribes to view and model signals, and
 * loads data at once if the view is already shown. A load requests the transfer config, an
 * unfiltered search and the watchlist. Responses and change notifications are forwarded to the
 * matching view update methods. _bidViewOpen marks that a player click opened the bid view, so the
 * next "search" view change back to this screen clears the flag instead of resetting filters and
 * searching again.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using System;

namespace ELVABEX.MVCS.View
{
    [Mediates(typeof(TransfermarketView))]
    public class TransfermarketViewMediator : Mediator
    {
        /// <summary>
        /// Set by PlayerClicked and cleared by OnViewChanged.
        /// </summary>
        private bool _bidViewOpen = false;
        /// <summary>
        /// Club id cached at registration and used for every history request.
        /// </summary>
        private string _clubId;
        
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public ConfigTransferChangedSignal ConfigTransferChangedSignal { get; set; }
        [Inject]
        public ConfigTransferResponseSignal ConfigTransferResponseSignal { get; set; }
        [Inject]
        public ConfigTransferRequestSignal ConfigTransferRequestSignal { get; set; }
        [Inject]
        public TransferPlayerEntityChangedSignal TransferPlayerEntityChangedSignal { get; set; }

        [Inject]
        public TransfermarketAggregateChangedSignal TransfermarketAggregateChangedSignal { get; set; }
        [Inject]
        public TransfermarketAggregateRequestSignal TransfermarketAggregateRequestSignal { get; set; }
        [Inject]
        public TransfermarketAggregateResponseSignal TransfermarketAggregateResponseSignal { get; set; }
        [Inject]
        public TransferWatchlistRequestSignal TransferWatchlistRequestSignal { get; set; }
        [Inject]
        public TransferWatchlistResponseSignal TransferWatchlistResponseSignal { get; set; }
        [Inject]
        public TransferHistoryAggregateRequestSignal TransferHistoryAggregateRequestSignal { get; set; }
        [Inject]
        public TransferHistoryAggregateResponseSignal TransferHistoryAggregateResponseSignal { get; set; }
        [Inject]
        public TransferHistoryAggregateChangedSignal TransferHistoryAggregateChangedSignal { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }
        [Inject]
        public TransfermarketView View { get; set; }

        public override void OnRegister()
        {
            _clubId = DataStorage.Get<ClubEntity>().Id;
            View.UpdateClub(DataStorage.Get<ClubEntity>());
            View.ViewParamsChangedSignal.AddListener(OnViewParamsChanged);
            View.SearchBtnSignal.AddListener(OnSearchBtnSignal);
            View.HistoryBtnSignal.AddListener(OnHistoryBtnSignal);
            View.PlayerClicked.AddListener(PlayerClicked);

            ConfigTransferChangedSignal.AddListener(OnConfigTransferChanged);
            ConfigTransferResponseSignal.AddListener(OnConfigTransferReceived);

            TransferPlayerEntityChangedSignal.AddListener(OnTransferPlayerChanged);

            TransfermarketAggregateChangedSignal.AddListener(OnTransfermarketAggregateChanged);
            TransferWatchlistResponseSignal.AddListener(OnWatchlistReceived);
            TransferHistoryAggregateResponseSignal.AddListener(OnHistoryReceived);
            TransferHistoryAggregateChangedSignal.AddListener(OnHistoryChanged);
            ChangeViewSignal.AddListener(OnViewChanged);

            // Covers a view already visible at registration, whose params change was raised before
            // this listener existed.
            if (View.IsShown)
            {
                OnViewParamsChanged();
            }
        }

        public override void OnRemove()
        {
            View.PlayerClicked.RemoveListener(PlayerClicked);

            View.HistoryBtnSignal.RemoveListener(OnHistoryBtnSignal);
            View.SearchBtnSignal.RemoveListener(OnSearchBtnSignal);
            View.ViewParamsChangedSignal.RemoveListener(OnViewParamsChanged);

            TransferHistoryAggregateResponseSignal.RemoveListener(OnHistoryReceived);
            TransferHistoryAggregateChangedSignal.RemoveListener(OnHistoryChanged);
            TransferWatchlistResponseSignal.RemoveListener(OnWatchlistReceived);
            ConfigTransferResponseSignal.RemoveListener(OnConfigTransferReceived);
            ConfigTransferChangedSignal.RemoveListener(OnConfigTransferChanged);

            TransferPlayerEntityChangedSignal.RemoveListener(OnTransferPlayerChanged);

            TransfermarketAggregateChangedSignal.RemoveListener(OnTransfermarketAggregateChanged);
            // Also drops a one-shot response listener still waiting from OnViewParamsChanged or
            // OnSearchBtnSignal.
            TransfermarketAggregateResponseSignal.RemoveListener(OnTransfermarketAggregateReceived);
            ChangeViewSignal.RemoveListener(OnViewChanged);
        }

        private void OnViewParamsChanged()
        {
            // A tabIndex parameter only switches tabs and loads no data.
            if (View.ViewParams.ContainsKey("tabIndex"))
            {
                View.SelectSlideAt(Convert.ToInt32(View.ViewParams["tabIndex"]));
                return;
            }

            // The one-shot listener is added before the request is sent, so a response dispatched
            // during the request is still caught. Later updates arrive through
            // TransfermarketAggregateChangedSignal instead.
            TransfermarketAggregateResponseSignal.AddOnce(OnTransfermarketAggregateReceived);
            ConfigTransferRequestSignal.Dispatch();

            // A new filter with nothing set asks for an unfiltered search.
            var filter = new TransfermarketFilterVo();
            TransfermarketAggregateRequestSignal.Dispatch(new TransfermarketAggregateRequestVo(filter));
            TransferWatchlistRequestSignal.Dispatch(new TransferWatchlistRequestVo(false));
        }

        private void OnViewChanged(ChangeViewVo vo)
        {
            if (vo.ViewType != typeof(TransfermarketView))
            {
                return;
            }

            // Only changes to this view that carry the "search" key are handled. The key's value
            // is not read.
            if (!vo.ViewParams.ContainsKey("search"))
            {
                return;
            }

            // Returning from the bid view only clears the flag, so the user's filters and results
            // stay. Any other "search" change resets the filters, selects the first tab and
            // reloads.
            if (vo.ViewParams.ContainsKey("search") && !_bidViewOpen)
            {
                View.ResetFilters();
                View.SelectSlideAt(0); //First
                OnViewParamsChanged();
            }
            else
            if (_bidViewOpen)
            {
                _bidViewOpen = false;
            }
        }

        private void OnConfigTransferReceived(ConfigTransferEntityVo vo)
        {
            View.SetConfigTransfer(vo.Config);
        }

        /// <summary>
        /// Both the initial response and later changes pass the config on the same way, and the
        /// view then updates the strength filter.
        /// </summary>
        private void OnConfigTransferChanged(ConfigTransferEntityVo vo)
        {
            View.SetConfigTransfer(vo.Config);
        }

        private void OnTransferPlayerChanged(TransferPlayerEntityChangedVo vo)
        {
            View.UpdateTransferplayer(vo.TransferPlayer);
        }

        private void OnTransfermarketAggregateChanged(TransfermarketAggregateVo vo)
        {
            View.UpdateSearch(vo.TransferPlayers);
        }

        private void OnTransfermarketAggregateReceived(TransfermarketAggregateVo vo)
        {
            View.UpdateSearch(vo.TransferPlayers);
        }

        private void OnWatchlistReceived(TransferWatchlistChangedVo vo)
        {
            // A null watchlist is ignored and the previously shown rows stay in place.
            if (vo.WatchlistEntity == null)
            {
                return;
            }

            View.UpdateObservations(vo.WatchlistEntity);
        }

        private void OnHistoryReceived(TransferHistoryAggregateChangedVo vo)
        {
            View.UpdateHistory(vo.HistoryAggregate);
        }

        private void OnHistoryChanged(TransferHistoryAggregateChangedVo vo)
        {
            View.UpdateHistory(vo.HistoryAggregate);
        }

        private void OnSearchBtnSignal(TransfermarketFilterVo vo)
        {
            // Each search registers its own one-shot listener, so one response is consumed per
            // request.
            TransfermarketAggregateResponseSignal.AddOnce(OnTransfermarketAggregateReceived);
            TransfermarketAggregateRequestSignal.Dispatch(new TransfermarketAggregateRequestVo(vo));
        }

        private void OnHistoryBtnSignal()
        {
            TransferHistoryAggregateRequestSignal.Dispatch(new TransferHistoryAggregateRequestVo(_clubId));
        }

        private void PlayerClicked(TransferPlayerEntity player, TransfermarketAggregateVo vo)
        {
            // Set before switching views. The ChangeViewSignal for the bid view is ignored by
            // OnViewChanged, so the flag survives until the next "search" change back to this
            // view.
            _bidViewOpen = true;
            // View.ConfigTransfer is null if no config has arrived yet.
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(TransferBidView), TransferBidViewMediator.CreateViewParams(GetType(), player, vo, View.ConfigTransfer)));
        }

        /// <summary>
        /// Builds the params OnViewChanged looks for. Because only the "search" key's presence is
        /// checked, reSearch true and false take the same path.
        /// </summary>
        public static ViewParams CreateViewParamsForSearch(Type callingType, bool reSearch)
        {
            return new ViewParams(callingType) { { "search", reSearch } };
        }

        /// <summary>
        /// Builds the params OnViewParamsChanged reads to select a tab without loading data.
        /// </summary>
        public static ViewParams CreateViewParamsForTabIndex(Type callingType, int tabIndex)
        {
            return new ViewParams(callingType) { { "tabIndex", tabIndex } };
        }

        public static ViewParams CreateViewParams(Type callingType)
        {
            return new ViewParams(callingType);
        }
    }
}
