/*
 * Shows one transfer-market player at a time from a horizontal strip of player cards, with a name
 * text and bid, info, state, skills and history sheets for the selected player. UpdateTeam builds
 * or reuses one card per player in an aggregate and sizes the strip. Selection goes through
 * SetPlayer or SelectPlayerAtIndex, which move the strip, outline the chosen card and refresh
 * every sheet from the Player property. Scrolling feeds OnPlayerSlideScrolled, which outlines the
 * card nearest the strip position and snaps to it once a fling slows. Bid and observe actions from
 * the bid sheet are re-dispatched on this view's own signals, and card indices are 1-based
 * throughout.
 */
using DG.Tweening;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View {
    public class TransferBidView : ScreenView {
        [FormerlySerializedAs("PnlBidSheet")] [SerializeField]
        private TransferBidSheet _pnlBid;

        [FormerlySerializedAs("PnlHistorySheet")] [SerializeField]
        private PlayerDetailHistorySheet _pnlHistory;

        [FormerlySerializedAs("PnlPlayerCards")] [SerializeField]
        private ScrollRect _pnlPlayerCards;

        [FormerlySerializedAs("PnlSkillsSheet")] [SerializeField]
        private PlayerDetailSkillsSheet _pnlSkills;

        [FormerlySerializedAs("PnlSlideshow")] [SerializeField]
        private GameObject _pnlSlideshow;

        [FormerlySerializedAs("PnlStateSheet")] [SerializeField]
        private PlayerDetailStateSheet _pnlState;

        [FormerlySerializedAs("TabSlideShow")] [SerializeField]
        private SlideShow _tabSlideShow;

        [FormerlySerializedAs("TxtName")] [SerializeField]
        private Text _txtName;

        /// <summary>
        /// True between the extended scroll rect's begin-drag and end-drag; while set, scrolling
        /// only moves the outline and never snaps.
        /// </summary>
        private bool _isDragActive;
        /// <summary>
        /// One card per player of the last aggregate, in aggregate order; null before the first
        /// UpdateTeam and after DestroyPlayerCards.
        /// </summary>
        private PlayerCard[] _playerCards;
        /// <summary>
        /// 1-based index of the selected card as set by SelectPlayerAtIndex; it stays 0 until a
        /// selection is made.
        /// </summary>
        private int _playerSelectedIndex;        
        [SerializeField] private PlayerDetailInfoSheet _pnlInfo;

        /// <summary>
        /// The signals are readonly fields, so they are created here; the mediator subscribes to
        /// them in OnRegister.
        /// </summary>
        public TransferBidView() {
            ObserverPlayerSignal = new Signal<TransferPlayerObserveVo>();
            BidOnPlayerSignal = new Signal<TransferPlayerBidVo>();
        }

        public ClubEntity Club { get; private set; }

        public int PlayerCount {
            get { return _playerCards != null ? _playerCards.Length : 0; }
        }

        public int PlayerSelectedIndex { get { return _playerCards != null ? _playerSelectedIndex : 0; } }

        public bool IsWatchlist { get; private set; }

        [Inject]
        public IAssetManager AssetManager { get; set; }

        public ITransferMarketEntity Player { get; private set; }

        [Inject]
        public ViewController ViewController { get; set; }

        [Inject]
        public GameTime GameTime { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        public readonly Signal<TransferPlayerObserveVo> ObserverPlayerSignal;

        public readonly Signal<TransferPlayerBidVo> BidOnPlayerSignal;

        /// <summary>
        /// Forwards the bid sheet's own bid and observe signals to this view's signals, so
        /// listeners on the view receive actions made in the sheet.
        /// </summary>
        public void Init() {
            _pnlBid.Init();

            _pnlBid.ObserverPlayerSignal.AddListener(OnPlayerObserveSignal);
            _pnlBid.BidOnPlayerSignal.AddListener(OnPlayerBidSignal);
        }

        public void SetMode(bool isWatchlist = false) {
            IsWatchlist = isWatchlist;
        }

        public void SetConfigTransfer(ConfigTransferEntity config) {
            if (_pnlBid == null) return;
            _pnlBid.SetConfigTransfer(config);
        }

        public void SetWatchlistCount(int count) {
            if (_pnlBid == null) return;
            _pnlBid.SetWatchlistCount(count);
        }

        /// <summary>
        /// Cards are rebuilt only when no cards exist or the player count changes; with an equal
        /// count the existing cards are reused in order and just given the new player data. A count
        /// of 0 leaves no cards and returns before the strip is touched.
        /// </summary>
        public void UpdateTeam(TransfermarketAggregate aggregate) {
            var createPlayerCards = false;

            if (_playerCards != null && aggregate.NumPlayers != _playerCards.Length) {
                DestroyPlayerCards();
                if (aggregate.NumPlayers == 0) return;
                createPlayerCards = true;
            }

            if (_playerCards == null) {
                if (aggregate.NumPlayers == 0) return;
                _playerCards = new PlayerCard[aggregate.NumPlayers];
                createPlayerCards = true;
            }

            var rectTransform = default(RectTransform);
            var index = 0;

            // The first card object is made from the prefab under the strip; every further card is
            // a clone of it.
            var cardPrefab = createPlayerCards
                ? UnityUtils.CreateFromPrefab(_pnlSlideshow, typeof (PlayerCard)) as PlayerCard : null;

            foreach (TransferPlayerEntity player in aggregate) {
                if (createPlayerCards && cardPrefab == null) continue;

                var num = index + 1;

                PlayerCard playerCard;

                if (createPlayerCards) {
                    playerCard = index == 0 ? cardPrefab : Instantiate(cardPrefab);
                    playerCard.transform.SetParent(_pnlSlideshow.transform, false);
                    playerCard.name = "PlayerCardFull" + index;
                    rectTransform = playerCard.transform as RectTransform;
                    // Cards sit side by side with a 30 unit gap and a 25 unit lead, shifted by one
                    // slot: with 200 wide cards, index 0 lands at 25 + 1 * 230 = 255 and index 2
                    // at 25 + 3 * 230 = 715.
                    var x = 25f + num * (rectTransform.rect.width + 30f);
                    rectTransform.anchoredPosition = new Vector2(x, 38f);
                    ViewController.AddToContext(playerCard);
                } else {
                    playerCard = _playerCards[index];
                }

                playerCard.SetPlayer(player);
                playerCard.enabled = true;
                playerCard.UpdateFace();

                if (createPlayerCards) {
                    // Listeners are added only to newly built cards, so reused cards are not
                    // subscribed again.
                    playerCard.OnPlayerClicked.AddListener(TweenSetPlayer);
                    _playerCards[index] = playerCard;
                }

                index++;
            }

            if (_playerCards.Length == 0 || !createPlayerCards) return;

            rectTransform = _playerCards[_playerCards.Length - 1].transform as RectTransform;
            // The strip width reaches two slots past the last card's position: with three 200 wide
            // cards the last sits at 715, giving 715 + 2 * 230 = 1175.
            var posX = rectTransform.anchoredPosition.x + 2 * (rectTransform.rect.width + 30f);

            rectTransform = _pnlSlideshow.transform as RectTransform;
            rectTransform.sizeDelta = new Vector2(posX, 0f);
        }

        /// <summary>
        /// Has an effect only when the card scroll rect carries an ExtendedScrollRect; otherwise
        /// the drag flag stays false.
        /// </summary>
        public void RegisterDragListeners() {
            if (_pnlPlayerCards == null) return;

            var extendedScrollRect = _pnlPlayerCards.GetComponent<ExtendedScrollRect>();
            if (extendedScrollRect == null) return;

            extendedScrollRect.OnBeginDragSignal.AddListener(OnBeginDrag);
            extendedScrollRect.OnEndDragSignal.AddListener(OnEndDrag);
        }

        public void UnregisterDragListeners() {
            if (_pnlPlayerCards == null) return;

            var extendedScrollRect = _pnlPlayerCards.GetComponent<ExtendedScrollRect>();
            if (extendedScrollRect == null) return;

            extendedScrollRect.OnBeginDragSignal.RemoveListener(OnBeginDrag);
            extendedScrollRect.OnEndDragSignal.RemoveListener(OnEndDrag);
        }

        private void OnPlayerBidSignal(TransferPlayerBidVo vo) {
            BidOnPlayerSignal.Dispatch(vo);
        }

        private void OnPlayerObserveSignal(TransferPlayerObserveVo vo) {
            ObserverPlayerSignal.Dispatch(vo);
        }

        /// <summary>
        /// Turns the strip offset into a 1-based card index by rounding to the nearest slot and
        /// outlines that card. When the user is not dragging, it also snaps to that card once the
        /// scroll speed falls between 2 and 300.
        /// </summary>
        public void OnPlayerSlideScrolled(Vector2 newPos) {
            if (_playerCards == null) return;
            if (_playerCards.Length == 0) return;

            var rect = _pnlSlideshow.transform as RectTransform;
            var cardWidth = _playerCards[0].RectTransform.rect.width;
            var slidePos = rect.anchoredPosition.x;

            // With 200 wide cards, an offset of -300 gives 300 / 230 ≈ 1.30, which rounds to index
            // 2; an offset of -345 gives exactly 1.5, which rounds up to index 3.
            var analog = -slidePos / (cardWidth + 30f);
            var intAnalog = (int) Mathf.Floor(analog);
            var index = analog < intAnalog + 0.5f ? intAnalog + 1 : intAnalog + 2;

            if (!MathUtils.IsBetween(index, 1, _playerCards.Length)) return;

            SetOutline(index);

            if (_isDragActive) return;

            // Below 2 the strip counts as at rest and above 300 as still flinging; in between,
            // movement stops and the strip tweens to the card, which also refreshes the sheets.
            float velX = Mathf.Abs(_pnlPlayerCards.velocity.x);
            if (velX < 2f || velX > 300f) return;

            _pnlPlayerCards.StopMovement();

            SetPlayer(_playerCards[index - 1].Player as ITransferMarketEntity, true);
        }

        private void OnBeginDrag() {
            _isDragActive = true;
        }

        private void OnEndDrag() {
            _isDragActive = false;
        }

        public void TweenSetPlayer(IPlayerMarketValuesEntity player) {
            SetPlayer(player as ITransferMarketEntity, true);
        }

        /// <summary>
        /// Finds the card whose player has the same Id and selects it by its 1-based position; an
        /// unknown Id changes nothing. player must not be null.
        /// </summary>
        public void SetPlayer(ITransferMarketEntity player, bool doTween = false) {
            if (_playerCards == null || _playerCards.Length == 0) return;

            var index = 0;

            foreach (var card in _playerCards) {
                index++;
                if (card.Player.Id != player.Id) continue;
                SelectPlayerAtIndex(index, doTween);
                break;
            }
        }

        /// <summary>
        /// The index passes through PreserveRange with bounds 1 and the card count before use;
        /// Player, the stored index, the strip position and all sheets are then updated together.
        /// </summary>
        public void SelectPlayerAtIndex(int index, bool doTween = false) {
            if (_playerCards == null || _playerCards.Length == 0) return;

            var validIndex = MathUtils.PreserveRange(index, 1, _playerCards.Length);

            Player = _playerCards[validIndex - 1].Player as ITransferMarketEntity;
            _playerSelectedIndex = validIndex;
            SetPlayerSliderPosition(validIndex, doTween);

            UpdatePlayerInformation();
        }

        /// <summary>
        /// Refreshes the name and sheets from whichever card is outlined, i.e. the visible
        /// selection, not from the stored index.
        /// </summary>
        public void Repaint() {
            if (_playerCards == null) return;

            foreach (var card in _playerCards) {
                if (!card.IsOutlined()) continue;
                Player = card.Player as ITransferMarketEntity;
                UpdatePlayerInformation();
                break;
            }
        }

        /// <summary>
        /// Replaces the data of the card with the same Id; the name and sheets are refreshed only
        /// when that card is the outlined one, so updates for other players leave the shown details
        /// alone.
        /// </summary>
        public void UpdatePlayer(ITransferMarketEntity player) {
            if (_playerCards == null || _playerCards.Length == 0) return;

            foreach (var card in _playerCards) {
                if (card.Player.Id != player.Id) continue;
                card.SetPlayer(player);

                if (card.IsOutlined()) {
                    Player = player;
                    UpdatePlayerInformation();
                }
                break;
            }
        }

        /// <summary>
        /// Club is passed to the bid, state and skills sheets and is also read by the mediator when
        /// sorting the watchlist.
        /// </summary>
        public void UpdateClub(ClubEntity club) {
            Club = club;
            _pnlBid.SetClub(Club);
            _pnlState.SetClub(Club);
            _pnlSkills.SetClub(Club);
        }

        public void UpdateTeamSize(int size) {
            _pnlBid.UpdateTeamSize(size);
        }

        /// <summary>
        /// Card 1 puts the strip at x 0 and each later card shifts it left by one slot, so card 3
        /// with 200 wide cards gives x -460. With a tween the move takes 0.35 seconds; without one
        /// the position is set at once and the tab slideshow returns to its first slide.
        /// </summary>
        private void SetPlayerSliderPosition(int index, bool doTween = false) {
            if (!MathUtils.IsBetween(index, 1, _playerCards.Length)) return;

            var rectTransform = _playerCards[0].transform as RectTransform;

            var sliderPage = _pnlSlideshow.transform as RectTransform;
            var posX = (index - 1) * (rectTransform.rect.width + 30f);
            var pos = new Vector2(-posX, sliderPage.anchoredPosition.y);

            if (doTween) {
                sliderPage.DOAnchorPos(pos, 0.35f).SetEase(Ease.OutQuad);
            }

            SetOutline(index);

            if (doTween) return;

            _tabSlideShow.SelectSlideAt(0);
            sliderPage.anchoredPosition = pos;
        }

        /// <summary>
        /// Leaves exactly one card outlined; an out-of-range index keeps the outlines as they are.
        /// </summary>
        private void SetOutline(int index) {
            if (!MathUtils.IsBetween(index, 1, _playerCards.Length)) return;
            for (var i = 1; i <= _playerCards.Length; i++) {
                if (i == index) continue;
                _playerCards[i - 1].SetOutline(false);
            }
            _playerCards[index - 1].SetOutline(true);
        }

        private void UpdateBidSheet() {
            _pnlBid.SetPlayer(Player);
        }

        private void UpdateInfo() {
            _pnlInfo.SetData(Player);
        }

        private void UpdateState() {
            _pnlState.SetData(Player);
        }

        private void UpdateSkills() {
            _pnlSkills.SetData(Player);
        }

        private void UpdateHistory() {
            _pnlHistory.SetData(Player);
        }

        /// <summary>
        /// Player must be set. A non-empty nickname is quoted between first name and surname, so
        /// first name A, nickname B and surname C show as A "B" C; without a nickname it shows A C.
        /// </summary>
        private void UpdatePlayerInformation() {
            var nickname = Player.Nickname.Length > 0
                ? string.Format("{0} \"{1}\"", Player.Firstname, Player.Nickname)
                : Player.Firstname;

            _txtName.text = string.Format("{0} {1}", nickname, Player.Surname);

            UpdateBidSheet();
            UpdateInfo();
            UpdateState();
            UpdateSkills();
            UpdateHistory();
        }

        public void SelectTab(int tabIndex) {
            _tabSlideShow.SelectSlideAt(tabIndex);
        }

        /// <summary>
        /// A Player parameter selects that player's card without a tween; this only works if the
        /// cards are already built.
        /// </summary>
        public override void Show(ViewParams viewParams = null) {
            base.Show(viewParams);

            if (viewParams == null) return;

            if (viewParams.ContainsKey("Player")) {
                SetPlayer(viewParams["Player"] as ITransferMarketEntity);
            }
        }

        /// <summary>
        /// The array is set to null so the next UpdateTeam allocates and builds a fresh set.
        /// </summary>
        private void DestroyPlayerCards() {
            if (_playerCards == null || _playerCards.Length <= 0) return;

            foreach (var playerCard in _playerCards) {
                if (playerCard == null) continue;
                ViewController.RemoveFromContext(playerCard);
                Destroy(playerCard.gameObject);
            }

            _playerCards = null;
        }

        public void Reset() {
            DestroyPlayerCards();
            _pnlBid.StopTimer();
        }

        protected override void OnDestroy() {
            // Completes any running strip tween before the cards and the view are destroyed.
            _pnlSlideshow.transform.DOComplete();
            DestroyPlayerCards();
            base.OnDestroy();
        }
    }
}
