/*
 * A Unity view for bidding on, and watching, one transfer-market player. Init caches the localized
 * strings. The setters store the club, the transfer config, the team size and the watchlist count,
 * which later checks read. SetPlayer binds a player and starts a once-per-second coroutine that
 * refreshes the status bar and the button states until the auction ends. Bidding runs through
 * OnBidClick, then OnInputBid on each edit, then OnConfirmClick, which dispatches
 * BidOnPlayerSignal or restores the default buttons. Observing toggles the current state and
 * dispatches ObserverPlayerSignal; the listeners on both signals decide what happens next.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.context.api;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// Club must be set before a player is shown, because most checks read Club.Id, Club.Money or
    /// Club.MaxSquadSize.
    /// </summary>
    public class TransferBidSheet : ViewWidget
    {
        /// <summary>
        /// Localized texts filled by Init and read later by the timer, the status bar and the bid
        /// flow.
        /// </summary>
        private string _auctionEndedText;
        private string _auctionRunningText;
        private string _auctionWonText;
        private string _minBidPlaceholderText;
        private string _bidInfoTextDefault;
        private string _bidInfoTextMin;
        private string _bidInfoTextAgentMax;
        private string _observeBtnDefaultText;
        private string _observeBtnInvertedText;
        private string _neededBuildingText;
        [SerializeField] private Button _bidButton;
        [SerializeField] private ConfirmButton _confirmButton;
        /// <summary>
        /// Holds the running timer coroutine; StartTimer skips starting while it is set, and
        /// StopTimer and OnDestroy clear it.
        /// </summary>
        private IEnumerator _coRoutineHandler;
        [SerializeField] private Image _imgTimerBg;
        [SerializeField] private Image _imgHourglas;
        [SerializeField] private Button _observeButton;
        [SerializeField] private Image _observeButtonImage;
        [SerializeField] private Image _bidCounterImage;
        private ITransferMarketEntity _player;
        [SerializeField] private Text _txtActBid;
        [SerializeField] private Text _txtBidCount;
        [SerializeField] private Text _txtTimeLeft;
        [SerializeField] private Text _txtYourBid;
        [SerializeField] private Text _txtLabelYourBid;
        [SerializeField] private Text _txtLabelBidCount;
        [SerializeField] private Text _txtObserveBtnLabel;
        [SerializeField] private Text _txtMinBidLabel;
        [SerializeField] private Text _txtBidInfoDefault;
        [SerializeField] private Text _txtBidInfo;
        [SerializeField] private InputFieldWithTextPlaceholder _inputBid;
        /// <summary>
        /// The open bidder dropdown, if any; OnBidCountClick destroys it before it builds a new
        /// one, so at most one exists at a time.
        /// </summary>
        private DropdownListDouble _dropList;
        /// <summary>
        /// Carries the player and the observed state the user asked for, which is the opposite of
        /// the current one.
        /// </summary>
        public readonly Signal<TransferPlayerObserveVo> ObserverPlayerSignal = new Signal<TransferPlayerObserveVo>();
        /// <summary>
        /// Carries the player and a bid that GetQualifiedBid accepted.
        /// </summary>
        public readonly Signal<TransferPlayerBidVo> BidOnPlayerSignal = new Signal<TransferPlayerBidVo>();

        /// <summary>
        /// May be null: then GetMinBid returns -1, HasFreeSquadSlot is false and observe slots are
        /// unlimited.
        /// </summary>
        public ConfigTransferEntity ConfigTransfer { get; private set; }
        /// <summary>
        /// Compared with ConfigTransfer.MaxObserveSlots to decide whether another player can be
        /// observed.
        /// </summary>
        public int WatchlistCount { get; private set; }
        /// <summary>
        /// Added to ConfigTransfer.ActualBids when counting the squad slots that are taken.
        /// </summary>
        public int TeamSize { get; private set; }
        public ClubEntity Club { get; private set; }

        [Inject] public GameConversion Conversion { get; set; }
        [Inject] public IDataStorage DataStorage { get; set; }
        [Inject] public GameTime GameTime { get; set; }
        [Inject] public GameLoca Loca { get; set; }
        [Inject] public ViewController ViewController { get; set; }
        [Inject] public IAssetManager AssetManager { get; set; }
        [Inject(ContextKeys.CONTEXT_VIEW)] public GameObject ContextView { get; set; }

        public ITransferMarketEntity Transferplayer { get { return _player; } }

        /// <summary>
        /// Must run before a player is shown, since the status bar, the end texts and the bid
        /// placeholder replace tokens in these cached strings.
        /// </summary>
        public void Init()
        {
            _auctionEndedText = Loca.GetText("text_auction_ended");
            _auctionWonText = Loca.GetText("label_transfer_auction_won");
            _auctionRunningText = Loca.GetText("label_auction_countdown");
            _minBidPlaceholderText = Loca.GetText("label_minbid");
            _txtLabelYourBid.text = Loca.GetText("label_yourbid") + ":";
            _txtLabelBidCount.text = Loca.GetText("label_bidder") + ":";
            _observeBtnDefaultText = Loca.GetText("label_observe_caps");
            _observeBtnInvertedText = Loca.GetText("label_quit_caps");
            _bidInfoTextDefault = Loca.GetText("text_bidding");
            _bidInfoTextAgentMax = Loca.GetText("text_bidding3");
            _bidInfoTextMin = Loca.GetText("text_bidding2");
            _neededBuildingText = Loca.GetText("text_building_needed");

            ResetBidLabel();
        }

        public virtual void SetClub(ClubEntity club)
        {
            Club = club;
        }

        public void UpdateTeamSize(int size)
        {
            TeamSize = size;
        }

        public void SetConfigTransfer(ConfigTransferEntity config)
        {
            ConfigTransfer = config;
        }

        public void SetWatchlistCount(int count)
        {
            WatchlistCount = count;
        }

        /// <summary>
        /// The player is stored even when it is null; the null check skips the refresh, and the
        /// timer loop stops at its next tick.
        /// </summary>
        public void SetData(ITransferMarketEntity player)
        {
            _player = player;
            if (player == null)
                return;
            SetProps();
            UpdateButtonsState();
        }

        /// <summary>
        /// StopTimer comes first because StartTimer returns early while a handler is still set, so
        /// the new player would not get its own timer.
        /// </summary>
        public void SetPlayer(ITransferMarketEntity player)
        {
            StopTimer();
            SetData(player);
            SetButtonsToDefault();
            StartTimer();
        }

        /// <summary>
        /// Each tick refreshes the status bar and buttons, then waits one second; on auction end it
        /// resets the buttons once and finishes.
        /// </summary>
        private IEnumerator TimerCoroutine()
        {
            while (_player != null)
            {
                UpdateStatusBar();
                UpdateButtonsState();
                if (AuctionEnded())
                {
                    SetButtonsToDefault();
                    yield break;
                }
                yield return new WaitForSeconds(1f);
            }
        }

        /// <summary>
        /// Positive while the auction runs and negative after the transfer stamp has passed.
        /// </summary>
        private TimeSpan AuctionEndDiff()
        {
            return _player.TransferStamp - GameTime.GetTime(false);
        }

        private string GetAuctionEndString()
        {
            if (_player.HighestBidder(Club.Id) || AuctionWon())
                return _auctionWonText;
            return _auctionEndedText;
        }

        private string GetNeededBuilding()
        {
            return _neededBuildingText.Replace("##type##", Loca.GetText("label_buildingname_" + _player.NeededBuildingName));
        }

        /// <summary>
        /// Example: 25 h 3 min 7 s left gives "25:03:07", because the hours come from TotalHours
        /// and can pass 24. The negative format section has no minus sign, so negative parts print
        /// without one.
        /// </summary>
        private string GetAuctionEndDiffAsString()
        {
            TimeSpan span = AuctionEndDiff();
            if (AuctionEnded())
                return GetAuctionEndString();
            string output = String.Format("{0:00;00;00}:{1:00;00;00}:{2:00;00;00}", (int)span.TotalHours, span.Minutes, span.Seconds);
            // The counter is put into the ##counter## token of the running text.
            return _auctionRunningText != null ? _auctionRunningText.Replace("##counter##", output) : string.Empty;
        }

        /// <summary>
        /// Under one second left already counts as ended, so 0.8 s remaining shows the end text.
        /// </summary>
        public bool AuctionEnded()
        {
            return AuctionEndDiff().TotalMilliseconds < 1000;
        }

        private bool AuctionWon()
        {
            return _player.BiddingOn && _player.HighestBidder(Club.Id) && AuctionEnded();
        }

        /// <summary>
        /// Green while the club is the highest bidder, red when it is bidding but outbid, and the
        /// default color otherwise.
        /// </summary>
        private Color GetBidTextColor()
        {
            if (_player.HighestBidder(Club.Id) || AuctionWon())
                return ViewGlobals.ColorGreen;
            if (_player.BiddingOn && !_player.HighestBidder(Club.Id))
                return ViewGlobals.ColorRed;
            return ViewGlobals.ColorTextDefault;
        }

        private Color GetAuctionStateTextColor()
        {
            return ViewGlobals.ColorWhite;
        }

        /// <summary>
        /// Under one hour left, or ended, gives a red bar; for example, 0.5 h left turns it red.
        /// </summary>
        private Color GetAuctionStateBackColor()
        {
            return AuctionEndDiff().TotalHours >= 1 ? ViewGlobals.ColorBlueStatusbar : ViewGlobals.ColorRed;
        }

        /// <summary>
        /// The hourglass shows only when hourglas is true, and then takes the text color.
        /// </summary>
        private void WriteAuctionStateToText(string value, Text text, Color color, Image imgBg, bool hourglas = true)
        {
            imgBg.color = color;
            text.text = value;
            text.color = GetAuctionStateTextColor();
            _imgHourglas.enabled = hourglas;
            if (hourglas)
                _imgHourglas.color = text.color;
        }

        /// <summary>
        /// Warnings are centered and colored; SetInfoElementsMode sets the alignment back to left
        /// and the color to default.
        /// </summary>
        private void WriteWarningToBidInfo2(string value, Color color)
        {
            _txtBidInfo.alignment = TextAnchor.MiddleCenter;
            _txtBidInfo.color = color;
            _txtBidInfo.text = value;
        }

        /// <summary>
        /// A finished or ended auction shows only the end text, with no hourglass. Otherwise the
        /// first matching warning in the order below is written, and if none matches, _txtBidInfo
        /// keeps its earlier text.
        /// </summary>
        private void UpdateStatusBar()
        {
            Text timerText = _txtTimeLeft;
            Image timerBg = _imgTimerBg;
            if (_player.Finished || AuctionEnded())
            {
                WriteAuctionStateToText(GetAuctionEndDiffAsString(), timerText, GetAuctionStateBackColor(), timerBg, false);
                return;
            }
            bool hasMoney = HasMoneyForAuction();
            // warnings
            if (_player.HighestBidder(Club.Id))
            {
                // As highest bidder the message depends on whether the money still covers the next
                // minimum bid.
                WriteWarningToBidInfo2(hasMoney ? Loca.GetText("text_bidwarning1") : Loca.GetText("text_bidwarning4"), hasMoney ? ViewGlobals.ColorGreen : ViewGlobals.ColorRed);
            }
            else if (_player.BiddingOn && !_player.HighestBidder(Club.Id))
            {
                WriteWarningToBidInfo2(Loca.GetText("text_bidwarning3"), ViewGlobals.ColorRed);
            }
            else if (!HasFreeSquadSlot())
            {
                WriteWarningToBidInfo2(Loca.GetText("label_squad_full"), ViewGlobals.ColorRed);
            }
            else if (!hasMoney)
            {
                WriteWarningToBidInfo2(Loca.GetText("text_bidwarning4"), ViewGlobals.ColorRed);
            }
            else if (!_player.HasAllowedStrength)
            {
                WriteWarningToBidInfo2(GetNeededBuilding(), ViewGlobals.ColorRed);
            }
            // timer
            WriteAuctionStateToText(GetAuctionEndDiffAsString(), timerText, GetAuctionStateBackColor(), timerBg);
        }

        /// <summary>
        /// Does nothing while a timer runs, when no player is bound or when the auction has already
        /// ended.
        /// </summary>
        public void StartTimer()
        {
            if (_coRoutineHandler != null)
                return;
            if (_player == null)
                return;
            if (AuctionEnded())
                return;
            _coRoutineHandler = TimerCoroutine();
            StartCoroutine(_coRoutineHandler);
        }

        public void StopTimer()
        {
            if (_coRoutineHandler == null)
                return;
            // Stops every coroutine on this behaviour, not only the timer.
            StopAllCoroutines();
            _coRoutineHandler = null;
        }

        /// <summary>
        /// The bidder count turns dark blue when there are bids, and "your bid" shows the agent
        /// maximum only while the club is bidding.
        /// </summary>
        private void SetProps()
        {
            UpdateStatusBar();
            string displayBidCntPointer = _player.BidCounter > 0 ? "<color=darkblue>{0}</color>" : "{0}";
            _txtBidCount.text = string.Format(displayBidCntPointer, Conversion.NumToString(_player.BidCounter, 0));
            _txtActBid.text = string.Format("{0} {1}", Conversion.SelectedCurrencySymbol, Conversion.NumToString(_player.ActualBid, 0));
            _txtActBid.color = GetBidTextColor();
            _txtYourBid.text = _player.BiddingOn ? string.Format("{0} {1}", Conversion.SelectedCurrencySymbol, Conversion.NumToString(_player.AgentMaxBid, 0)) : "-";
        }

        /// <summary>
        /// Builds a dropdown of the bidders from BidList; each entry needs a "bid" value that casts
        /// to int and a "clubname" value.
        /// </summary>
        public void OnBidCountClick()
        {
            if (_player == null)
                return;
            if (_player.BidCounter <= 0)
                return;
            if (_dropList != null)
            {
                // The old dropdown is taken out of the context before it is destroyed.
                ViewController.RemoveFromContext(_dropList);
                Destroy(_dropList.gameObject);
            }
            _dropList = UnityUtils.CreateFromPrefab(ContextView, typeof (DropdownListDouble)) as DropdownListDouble;
            if (_dropList == null)
                return;
            List<Dictionary<string, object>> biddLi = _player.BidList;
            var doubles = new List<DoubleListVo>();
            foreach (var dic in biddLi)
            {
                string value = Conversion.SelectedCurrencySymbol + " " + Conversion.NumToString((int)dic["bid"], 0);
                var bidItem = new DoubleListVo(dic["clubname"].ToString(), value);
                doubles.Add(bidItem);
            }
            _dropList.SelectColor = ViewGlobals.ColorWhite;
            _dropList.Items = doubles;
            _dropList.transform.SetAsLastSibling();
            _dropList.ShowItems(true, 0);

        }

        /// <summary>
        /// The main buttons are hidden here; within this class only SetButtonsToDefault shows them
        /// again.
        /// </summary>
        public void OnObserveClick()
        {
            HideMainButtons();
            bool observed = !PlayerObservedState();
            ObserverPlayerSignal.Dispatch(new TransferPlayerObserveVo(_player, observed));
        }

        /// <summary>
        /// Swaps the main buttons for the bid input and the confirm button. OnInputBid runs at once
        /// so that the yes state matches the prefilled text.
        /// </summary>
        public void OnBidClick()
        {
            if (_confirmButton == null)
                return;
            HideMainButtons();
            SetInfoElementsMode(true);
            _inputBid.gameObject.SetActive(true);
            int minBid = GetMinBid();
            string text = _minBidPlaceholderText.Replace("##minimalbid##", string.Format("{0} {1}", Conversion.SelectedCurrencySymbol, Conversion.NumToString(minBid, 0)));
            _inputBid.TextPlaceholder.text = text;
            _inputBid.text = text;
            _inputBid.Select();
            _txtYourBid.enabled = false;
            OnInputBid();
            // ResetConfirmButton removes this listener, so repeated bid clicks do not stack
            // handlers.
            _confirmButton.OnClicked.AddListener(OnConfirmClick);
            _confirmButton.gameObject.SetActive(true);
            EventSystem.current.SetSelectedGameObject(_inputBid.gameObject);
        }

        /// <summary>
        /// Yes is enabled only for a positive qualified bid, that is, a parsed amount within the
        /// minimum bid and the club's money.
        /// </summary>
        public void OnInputBid()
        {
            if (GetQualifiedBid() > 0)
            {
                _confirmButton.EnableYes();
                return;
            }
            _confirmButton.DisableYes();
        }

        /// <summary>
        /// An observed player, whether watched or bid on, shows the quit label, a red button and a
        /// closed eye.
        /// </summary>
        private void UpdateButtonsState()
        {
            bool observed = PlayerObservedState();
            SetMainBtnsState2PlayerProps();
            _txtObserveBtnLabel.text = observed ? _observeBtnInvertedText : _observeBtnDefaultText;
            _observeButton.image.color = observed ? ViewGlobals.ColorButtonRed : ViewGlobals.ColorButtonGreen;
            _observeButtonImage.sprite = AssetManager.GetSprite(observed ? "ysq_eyeclosed" : "ysq_eyeopen");
            _bidCounterImage.enabled = false;
        }

        private void HideMainButtons()
        {
            _bidButton.gameObject.SetActive(false);
            _observeButton.gameObject.SetActive(false);
        }

        private void DisableMainButtons()
        {
            _bidButton.interactable = false;
            _observeButton.interactable = false;
        }

        /// <summary>
        /// The club's own agent maximum counts toward the next minimum. Example: a minimum of 1000
        /// with an agent maximum of 800 needs 200 in money.
        /// </summary>
        private bool HasMoneyForAuction()
        {
            return Club.Money >= GetMinBid() - _player.AgentMaxBid;
        }

        private bool HasFreeSquadSlot()
        {
            // Example: 22 players plus 2 running bids against a maximum of 25 gives 24, so a slot
            // is free. Without a config the size equals the maximum, so there is none.
            int size = ConfigTransfer != null ? (TeamSize + ConfigTransfer.ActualBids) : Club.MaxSquadSize;
            return size < Club.MaxSquadSize;
        }

        private bool CanBidOnPlayer()
        {
            // While the auction runs, a club that is already bidding can always raise, even with
            // no money or slot left.
            return (!AuctionEnded() && HasMoneyForAuction() && _player.HasAllowedStrength && HasFreeSquadSlot()) || (!AuctionEnded() && _player.BiddingOn);
        }

        private bool PlayerObservedState()
        {
            return _player.Observing || _player.BiddingOn;
        }

        /// <summary>
        /// With slots free and the auction running, observing is allowed unless the club leads.
        /// Otherwise the button stays usable only to stop observing, or for the highest bidder.
        /// </summary>
        private bool PlayerObservable()
        {
            bool canObserve = ConfigTransfer == null || WatchlistCount < ConfigTransfer.MaxObserveSlots;
            return (canObserve && !AuctionEnded())
                ? !_player.HighestBidder(Club.Id)
                : (_player.Observing || _player.HighestBidder(Club.Id));
        }

        private void SetMainBtnsState2PlayerProps()
        {
            _bidButton.interactable = CanBidOnPlayer();
            // After the end the observe button stays usable only while the player is still
            // observed, so it can be removed.
            _observeButton.interactable = !AuctionEnded() ? PlayerObservable() : PlayerObservedState();
        }

        private void ShowMainButtons()
        {
            if (!_bidButton.isActiveAndEnabled) _bidButton.gameObject.SetActive(true);
            if (!_observeButton.isActiveAndEnabled) _observeButton.gameObject.SetActive(true);
        }

        private void ResetConfirmButton()
        {
            _confirmButton.OnClicked.RemoveListener(OnConfirmClick);
            _confirmButton.DisableYes();
            _confirmButton.gameObject.SetActive(false);
        }

        /// <summary>
        /// Returns -1 when there is no player or config; GetQualifiedBid then rejects every input.
        /// </summary>
        private int GetMinBid()
        {
            if (_player == null || ConfigTransfer == null)
                return -1;
            return _player.GetMinBidAmount(Club.Id, ConfigTransfer.NextBidPct);
        }

        /// <summary>
        /// Trims and parses the input, and any parse failure, such as empty or non-numeric text,
        /// gives -1. Example with a minimum of 1000 and money of 5000: "1200" gives 1200, while
        /// "900" and "6000" give -1.
        /// </summary>
        private int GetQualifiedBid()
        {
            if (_player == null || _inputBid == null)
                return -1;
            string bidStr = _inputBid.text.Trim();
            int bidInput;
            int min = GetMinBid();
            try
            {
                bidInput = Convert.ToInt32(bidStr);
            }
            catch
            {
                return -1;
            }
            if (min > 0 && bidInput <= Club.Money && bidInput >= min)
            {
                return bidInput;
            }
            return -1;
        }

        /// <summary>
        /// The confirm button is reset first. The bid is read again at confirm time, and after a
        /// dispatch the main buttons stay hidden.
        /// </summary>
        private void OnConfirmClick(bool confirmed)
        {
            ResetConfirmButton();
            if (confirmed)
            {
                int bid = GetQualifiedBid();
                if (bid > 0)
                {
                    BidOnPlayerSignal.Dispatch(new TransferPlayerBidVo(_player, bid));
                    return;
                }
            }
            // A cancel or an invalid bid restores the default layout.
            SetButtonsToDefault();
        }

        /// <summary>
        /// Hides the input and the confirm button if they are active, refreshes the buttons when a
        /// player is bound, and shows the main buttons again.
        /// </summary>
        private void SetButtonsToDefault()
        {
            ResetBidLabel();
            if (_inputBid.isActiveAndEnabled)
                _inputBid.gameObject.SetActive(false);
            _txtYourBid.enabled = true;
            if (_confirmButton.isActiveAndEnabled)
                ResetConfirmButton();
            if (_player != null)
                UpdateButtonsState();
            ShowMainButtons();
            SetInfoElementsMode();
        }

        private void ResetBidLabel()
        {
            _txtMinBidLabel.text = string.Empty;
        }

        /// <summary>
        /// In bidding mode the texts switch to the minimum-bid and agent-maximum hints.
        /// </summary>
        private void SetInfoElementsMode(bool bidding = false)
        {
            _txtBidInfoDefault.text = bidding ? _bidInfoTextMin : _bidInfoTextDefault;
            _txtBidInfo.alignment = TextAnchor.MiddleLeft;
            _txtBidInfo.color = ViewGlobals.ColorTextDefault;
            _txtBidInfo.text = bidding ? _bidInfoTextAgentMax : string.Empty;
        }

        /// <summary>
        /// Stops the timer and drops all signal listeners, so none are called after the view is
        /// gone.
        /// </summary>
        protected override void OnDestroy()
        {
            if (_coRoutineHandler != null)
            {
                StopAllCoroutines();
                _coRoutineHandler = null;
            }
            ObserverPlayerSignal.RemoveAllListeners();
            BidOnPlayerSignal.RemoveAllListeners();
            base.OnDestroy();
        }

    }
}
