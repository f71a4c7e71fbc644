/*
 * Hosts the transfer-market screen's search, observe and history sheets and passes data between
 * them and the mediator. Data calls are forwarded to the matching sheet, and sheet events are
 * raised again on the view's own signals. Start wires the search sheet, copies its localized texts
 * to the observe sheet and listens to the tab button bar. When a sheet reference is missing, the
 * calls for it return early. Selecting tab 2 dispatches HistoryBtnSignal after a 0.1-second
 * coroutine delay.
 */
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System.Collections;
using UnityEngine;

namespace ELVABEX.MVCS.View
{
    public class TransfermarketView : ScreenView
    {
        /// <summary>
        /// Handle of the pending delayed history dispatch, kept so OnDestroy can stop it.
        /// </summary>
        private IEnumerator _coRoutineHandler;

        public Signal<TransfermarketFilterVo> SearchBtnSignal = new Signal<TransfermarketFilterVo>();
        public Signal<TransferPlayerEntity, TransfermarketAggregateVo> PlayerClicked = new Signal<TransferPlayerEntity, TransfermarketAggregateVo>();
        public Signal HistoryBtnSignal = new Signal();
        public Signal WatchlistBtnSignal = new Signal();

        public ConfigTransferEntity ConfigTransfer { get; private set; }
        public ClubEntity Club { get; private set; }

        [SerializeField]
        private SlideShow _tabSlideShow;

        [SerializeField]
        private TransfermarketSearchSheet _pnlSearchSheet;
        [SerializeField]
        private TransfermarketObserveSheet _pnlObserveSheet;
        [SerializeField]
        private TransfermarketHistorySheet _pnlHistorySheet;
        [SerializeField]
        private TabSheetButtonBar _tabSheetButtonBar;

        [Inject]
        public ViewController ViewController { get; set; }
        [Inject]
        public IAssetManager AssetManager { get; set; }
        [Inject]
        public GameLoca Loca { get; set; }

        protected override void Start()
        {
            base.Start();

            // Without a search sheet, Start wires nothing at all, not even the tab bar or the
            // observe sheet.
            if (_pnlSearchSheet == null)
            {
                return;
            }

            _tabSheetButtonBar.ButtonSelected.AddListener(OnHistoryBtnSignal);

            // Init fills LocaTextForDays and LocaTextBidsLabel, so it must run before those values
            // are copied to the observe sheet below.
            _pnlSearchSheet.Init();

            _pnlSearchSheet.AuctionEndedText = Loca.GetText("label_expired");
            _pnlSearchSheet.AuctionWonText = Loca.GetText("label_auction_won");

            _pnlSearchSheet.SearchBtnClicked.AddListener(OnSearchBtnClicked);
            _pnlSearchSheet.PlayerClicked.AddListener(OnPlayerClick);

            if (_pnlObserveSheet == null)
            {
                return;
            }

            // The observe sheet reuses the texts already fetched for the search sheet instead of
            // looking them up again.
            _pnlObserveSheet.AuctionEndedText = _pnlSearchSheet.AuctionEndedText;
            _pnlObserveSheet.AuctionWonText = _pnlSearchSheet.AuctionWonText;
            _pnlObserveSheet.LocaTextForDays = _pnlSearchSheet.LocaTextForDays;
            _pnlObserveSheet.LocaTextBidsLabel = _pnlSearchSheet.LocaTextBidsLabel;

            _pnlObserveSheet.PlayerClicked.AddListener(OnPlayerClick);
        }

        public void ResetFilters()
        {
            if (_pnlSearchSheet == null)
            {
                return;
            }

            _pnlSearchSheet.ResetFilters();
        }

        public void SelectSlideAt(int index)
        {
            if (_tabSlideShow == null)
            {
                return;
            }

            // Arguments are passed on to SlideShow as they stand.
            _tabSlideShow.SelectSlideAt(index, true, true);
        }

        public void SetConfigTransfer(ConfigTransferEntity config)
        {
            ConfigTransfer = config;

            if (_pnlSearchSheet == null)
            {
                return;
            }

            _pnlSearchSheet.SetConfigTransfer(ConfigTransfer);
            // Run again so the strength dropdown's MaxAllowed reflects the newly received config.
            _pnlSearchSheet.InitStrengthFilter();
        }

        public void UpdateClub(ClubEntity club)
        {
            Club = club;

            if (_pnlSearchSheet == null)
            {
                return;
            }

            _pnlSearchSheet.UpdateClub(Club);

            if (_pnlObserveSheet == null)
            {
                return;
            }

            _pnlObserveSheet.UpdateClub(Club);
        }

        public void UpdateSearch(TransfermarketAggregate transAggregate)
        {
            if (_pnlSearchSheet == null)
            {
                return;
            }

            _pnlSearchSheet.BuildRows(transAggregate);
        }

        public void UpdateTransferplayer(TransferPlayerEntity transferPlayer)
        {
            if (_pnlSearchSheet == null)
            {
                return;
            }

            // A changed player is pushed to both sheets, since the same player can appear in the
            // search results and in the watchlist.
            _pnlSearchSheet.UpdatePlayer(transferPlayer);

            if (_pnlObserveSheet == null)
            {
                return;
            }

            _pnlObserveSheet.UpdatePlayer(transferPlayer);
        }

        public void UpdateObservations(TransferWatchlistEntity watchlist)
        {
            if (_pnlObserveSheet == null)
            {
                return;
            }

            _pnlObserveSheet.BuildRows(watchlist);
        }

        public void UpdateHistory(TransferHistoryAggregate aggregate)
        {
            if (_pnlHistorySheet == null)
            {
                return;
            }

            _pnlHistorySheet.BuildRows(aggregate);
        }

        public void OnSearchBtnClicked(TransfermarketFilterVo vo)
        {
            SearchBtnSignal.Dispatch(vo);
        }

        private void OnPlayerClick(TransferPlayerEntity player, TransfermarketAggregateVo vo)
        {
            PlayerClicked.Dispatch(player, vo);
        }

        /// <summary>
        /// The history request is sent 0.1 seconds after the tab selection rather than at once.
        /// </summary>
        private IEnumerator TimerCoroutine()
        {
            yield return new WaitForSeconds(0.1f);
            HistoryBtnSignal.Dispatch();
        }

        public void OnHistoryBtnClicked()
        {
            // Each call replaces the stored handle and starts a new coroutine, so two quick
            // presses send two signals.
            _coRoutineHandler = TimerCoroutine();
            StartCoroutine(_coRoutineHandler);
        }

        public void OnHistoryBtnSignal(int index)
        {
            // Only tab index 2 triggers a history request. Other tab selections do nothing here.
            if (index == 2)
            {
                OnHistoryBtnClicked();
            }
        }

        public void OnHistorySheetActivated(int value1, int value2)
        {
            // Same rule as OnHistoryBtnSignal, using only the first argument. The second is
            // ignored.
            if (value1 == 2)
            {
                OnHistoryBtnClicked();
            }
        }

        protected override void OnDestroy()
        {
            // StopAllCoroutines cancels a delayed dispatch that has not yet fired.
            if (_coRoutineHandler != null)
            {
                StopAllCoroutines();
                _coRoutineHandler = null;
            }

            SearchBtnSignal.RemoveAllListeners();
            PlayerClicked.RemoveAllListeners();

            base.OnDestroy();
        }
    }
}
