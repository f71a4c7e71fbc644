/*
 * Shows a team's players as a horizontal strip of cards in a scroll list, keeps one card outlined
 * as the current one, and reports the chosen player through OnPlayerSelectSignal. UpdateTeam
 * reuses cards or creates them from the prefab loaded in Awake, removes surplus cards and sizes
 * the scroll content. UpdateFormationVo marks the cards whose players are in the lineup. A card
 * can be selected through SelectPlayer, SelectPlayerByPosition, a card click or a scroll that
 * settles. Each of these moves the content so the card sits in a fixed slot, fills the name text
 * and stats sheet, and moves the outline by way of _currentIndex. The choose button's colour and
 * caption depend on whether the player is the one in ViewParams["Player"] and on whether the
 * player is already in the formation.
 */
using System.Collections.Generic;
using DG.Tweening;
using ELVABEX.Components;
using ELVABEX.MVCS;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.Tools;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Lineup
{
    public class PlayerSelectionView : ScreenView
    {
        /// <summary> Horizontal space between the individual player cards </summary>
        private const int GapX = 30;

        /// <summary> Y coordinate of the player cards in the scroll list </summary>
        private const int PosY = 34;

        // --------------------------------------------- Injections ---------------------------------------------

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        // --------------------------------------------- Signals ---------------------------------------------

        public Signal<IPlayerCardEntity> OnPlayerSelectSignal = new Signal<IPlayerCardEntity>();

        // --------------------------------------------- Properties ---------------------------------------------

        public SetFormationVo FormationVo { get; private set; }

        // --------------------------------------------- Inspector Properties ---------------------------------------------

        /// <summary> Slider that scrolls through the player cards </summary>
        [SerializeField]
        private ExtendedScrollRect _scrollRectPlayerCards = null;

        /// <summary> Textfield that shows firstname and lastname of the currently selected player </summary>
        [SerializeField]
        private Text _txtName = null;

        /// <summary> Button to select the player shown in the card </summary>
        [SerializeField]
        private Button _btnChoose = null;

        /// <summary> Player stats that are shown in the center of the card </summary>
        [SerializeField]
        private PlayerSelectionStatsOverviewSheet _statsOverview = null;

        // --------------------------------------------- Members ---------------------------------------------

        /// <summary> Currently selected player card </summary>
        private int _currentIndex;

        /// <summary> List of the currently used player cards </summary>
        private List<PlayerCard> _playerCards;

        /// <summary> Prefab of the player card </summary>
        private GameObject _prefabPlayerCard;

        // --------------------------------------------- Lifecycle ---------------------------------------------

        protected override void Awake()
        {
            base.Awake();

            // The prefab and the card list are only created when not already set, so the cards
            // that UpdateTeam later builds rest on this step.
            if (_prefabPlayerCard == null)
            {
                _prefabPlayerCard = Resources.Load<GameObject>("Prefabs/PlayerCard");
            }

            if (_playerCards == null)
            {
                _playerCards = new List<PlayerCard>();
            }
        }

        protected override void Start()
        {
            base.Start();

            // Both listeners are added here and removed again in OnDestroy, so each view holds
            // exactly one subscription to each source.
            _btnChoose.onClick.AddListener(OnPlayerChosen);
            _scrollRectPlayerCards.onValueChanged.AddListener(OnScrolled);
        }

        protected override void OnDestroy()
        {
            _btnChoose.onClick.RemoveListener(OnPlayerChosen);
            _scrollRectPlayerCards.onValueChanged.RemoveListener(OnScrolled);

            // Every card gets its click listener when UpdateTeam creates it, so it is unsubscribed
            // here before the view goes away.
            foreach (PlayerCard card in _playerCards)
            {
                card.OnPlayerClicked.RemoveListener(OnCardClicked);
            }

            base.OnDestroy();
        }

        // --------------------------------------------- Public Methods ---------------------------------------------

        public void UpdateFormationVo(SetFormationVo formationVo)
        {
            // The value is stored even when it is null. A null formation makes UpdateTeam skip the
            // lineup indicators and makes SelectPlayer show the green "select" button.
            FormationVo = formationVo;

            if (FormationVo == null)
            {
                return;
            }

            // Refreshes the indicators of cards that already exist. Cards created later get their
            // indicator inside UpdateTeam instead.
            foreach (PlayerCard card in _playerCards)
            {
                card.ShowLineupIndicator(FormationVo.IsInLineup(card.Player.Id));
            }
        }

        public void UpdateTeam(ClubEntity club, TeamAggregate team, MatchType matchType)
        {
            // The sorted order fixes the card order, and through it every index and slot number
            // used in this class.
            var players = team.SortByType();
            for (int i = 0; i < players.Count; i++)
            {
                var itemVO = players[i] as IPlayerMarketValuesEntity;

                // If necessary, create another card
                PlayerCard playerCard;
                // Cards are reused by index. A new card is only instantiated when the list is
                // shorter than the player list.
                if (_playerCards.Count > i)
                {
                    playerCard = _playerCards[i];
                }
                else
                {
                    playerCard = Instantiate(_prefabPlayerCard).GetComponent<PlayerCard>();
                    ViewController.AddToContext(playerCard);

                    playerCard.transform.SetParent(_scrollRectPlayerCards.content, false);
                    // Each card sits one slot further to the right than its index, plus a 25 unit
                    // margin. With a card width of 200, index 0 lands at x = 25 + 1*230 = 255 and
                    // index 1 at x = 485.
                    playerCard.RectTransform.anchoredPosition = new Vector2(25f + (i + 1)*(playerCard.RectTransform.rect.width + GapX), PosY);
                    // This subscription is removed in OnDestroy.
                    playerCard.OnPlayerClicked.AddListener(OnCardClicked);

                    _playerCards.Add(playerCard);
                }

                // Keepers get a plain black jersey, and every other position gets the club's two
                // home colours.
                var primary = (itemVO.TypeCurrent == BasePlayerEntity.PositionType.Kep) ? Color.black : UnityUtils.IntToColor(club.JerseyHomeColor1);
                var secondary = (itemVO.TypeCurrent == BasePlayerEntity.PositionType.Kep) ? Color.black : UnityUtils.IntToColor(club.JerseyHomeColor2);

                playerCard.SetJersey(AssetManager.GetSprite(club.GetJerseySpriteName(club.JerseyHomeUrl)), primary, secondary);
                playerCard.SetPlayer(itemVO);

                // Only show bottom bar indicators when match in progress
                if (FormationVo != null)
                {
                    playerCard.ShowLineupIndicator(FormationVo.IsInLineup(itemVO.Id));
                }

                playerCard.UpdateFace();
                // Card counts and the last number passed to SetCards depend on the competition:
                // League and Relegation use 3, while Cup and Masters use 2. For any other match
                // type the card display is left as it is.
                if (matchType == MatchType.League || matchType == MatchType.Relegation)
                {
                    playerCard.SetCards(itemVO.YellowCardsActual, itemVO.RedCardsActual, 3);
                }
                else if (matchType == MatchType.Cup)
                {
                    playerCard.SetCards(itemVO.YellowCardsActualCup, itemVO.RedCardsActualCup, 2);
                }
                else if (matchType == MatchType.Masters)
                {
                    playerCard.SetCards(itemVO.YellowCardsActualIm, itemVO.RedCardsActualIm, 2);
                }
            }

            // Remove overhead cards
            while (_playerCards.Count > players.Count)
            {
                // Surplus cards are taken off the end, so the cards still in use keep their
                // indices.
                PlayerCard card = _playerCards[_playerCards.Count - 1];
                _playerCards.Remove(card);
                Destroy(card.gameObject);
            }

            // If the list shrank below the current index, the selection is clamped to the last
            // card and that card is outlined.
            if (_currentIndex >= _playerCards.Count && _playerCards.Count > 0)
            {
                _currentIndex = _playerCards.Count - 1;
                _playerCards[_currentIndex].SetOutline(true);
            }

            // Resize content rect to match all player cards
            RectTransform lastCard = _playerCards[_playerCards.Count - 1].RectTransform;
            // The content reaches two slots past the last card's x. For example, with 3 cards of
            // width 200 the last card sits at x = 25 + 3*230 = 715, so the width is 715 + 460 =
            // 1175.
            float width = lastCard.anchoredPosition.x + 2*(lastCard.rect.width + GapX);
            _scrollRectPlayerCards.content.sizeDelta = new Vector2(width, 0);
        }

        /// <summary>
        /// Matches cards by player Id. The loop does not stop at the first match. The name and
        /// stats are refreshed only when the matching card is the current one.
        /// </summary>
        public void UpdatePlayer(IPlayerMarketValuesEntity player)
        {
            foreach (PlayerCard card in _playerCards)
            {
                if (card.Player.Id == player.Id)
                {
                    card.SetPlayer(player);

                    if (_playerCards.IndexOf(card) == _currentIndex)
                    {
                        UpdatePlayerInformation(player);
                    }
                }
            }
        }

        /// <summary>
        /// Finds the card by player Id, scrolls to it, shows its details and moves the outline to
        /// it. If no card matches, nothing moves, but the button is still restyled below.
        /// </summary>
        public void SelectPlayer(IPlayerCardEntity playerToSelect, bool doTween = false)
        {
            if (_playerCards.Count == 0)
            {
                return;
            }

            for (int i = 0; i < _playerCards.Count; i++)
            {
                var card = _playerCards[i];
                if (card.Player.Id != playerToSelect.Id)
                {
                    continue;
                }

                // The slider works with 1-based slot numbers, so the card index is passed as i +
                // 1.
                SetPlayerSliderPosition(i + 1, doTween);
                UpdatePlayerInformation(playerToSelect);

                if (i != _currentIndex)
                {
                    _playerCards[_currentIndex].SetOutline(false);
                    card.SetOutline(true);

                    _currentIndex = i;
                }
                break;
            }

            // Check if this view was opened by clicking a player in the "attributes" screen, OR by clicking another position in the "lineup" screen
            if (playerToSelect == (ViewParams["Player"] as PlayerEntity))
            {
                // This is a reference comparison with the player the view was opened with. When
                // they are the same object, the button becomes a red "remove" button.
                _btnChoose.GetComponent<Image>().color = ViewGlobals.ColorButtonRed;
                _btnChoose.GetComponentInChildren<Text>().text = Loca.GetText("label_remove_caps");
            }
            else
            {
                // Any other player gets a blue "exchange" button if they are already in the
                // formation, and a green "select" button otherwise.
                _btnChoose.GetComponent<Image>().color = (FormationVo != null && FormationVo.IsInLineup(playerToSelect.Id))
                    ? ViewGlobals.ColorButtonBlue
                    : ViewGlobals.ColorButtonGreen;
                _btnChoose.GetComponentInChildren<Text>().text = (FormationVo != null && FormationVo.IsInLineup(playerToSelect.Id))
                    ? Loca.GetText("label_exchange_caps")
                    : Loca.GetText("label_select_caps");
            }
        }

        /// <summary>
        /// Selects the first card whose current position type matches. The button always becomes a
        /// green "select" button, whichever player that is.
        /// </summary>
        public void SelectPlayerByPosition(BasePlayerEntity.PositionType positionType)
        {
            if (_playerCards.Count == 0)
            {
                return;
            }

            for (int i = 0; i < _playerCards.Count; i++)
            {
                var card = _playerCards[i];
                if (card.Player.TypeCurrent != positionType)
                {
                    continue;
                }

                SetPlayerSliderPosition(i + 1);
                UpdatePlayerInformation(card.Player);

                if (i != _currentIndex)
                {
                    _playerCards[_currentIndex].SetOutline(false);
                    card.SetOutline(true);

                    _currentIndex = i;
                }
                break;
            }

            _btnChoose.GetComponent<Image>().color = ViewGlobals.ColorButtonGreen;
            _btnChoose.GetComponentInChildren<Text>().text = Loca.GetText("label_select_caps");
        }

        // --------------------------------------------- Private Methods ---------------------------------------------

        private void UpdatePlayerInformation(IPlayerCardEntity player)
        {
            // The nickname is quoted after the first name. For number 7, first name A, nickname B
            // and surname C, the text reads 7 A "B" C; without a nickname it reads 7 A C.
            string nickname = (string.IsNullOrEmpty(player.Nickname)) ? player.Firstname : string.Format("{0} \"{1}\"", player.Firstname, player.Nickname);
            _txtName.text = string.Format("{0} {1} {2}", player.TrikotNumber, nickname, player.Surname);

            _statsOverview.SetData(player);
        }

        /// <summary>
        /// The index is 1-based, and values outside 1..Count are ignored.
        /// </summary>
        private void SetPlayerSliderPosition(int index, bool doTween = false)
        {
            if (!MathUtils.IsBetween(index, 1, _playerCards.Count))
            {
                return;
            }

            // The content moves left by one slot per preceding card. Slot 3 with a card width of
            // 200 gives x = -460. Together with the card layout in UpdateTeam, this puts every
            // selected card at the same spot in the viewport (25 + 230 = 255 for a width of 200).
            float width = (index - 1) * (_playerCards[0].RectTransform.rect.width + GapX);
            Vector2 pos = new Vector2(-width, _scrollRectPlayerCards.content.anchoredPosition.y);
            if (doTween)
            {
                // The animated path eases to the target in 0.35 seconds. The vertical content
                // position is kept in both paths.
                _scrollRectPlayerCards.content.DOAnchorPos(pos, 0.35f).SetEase(Ease.OutQuad);
            }
            else
            {
                // The immediate path also refreshes which children are visible at the new
                // position.
                _scrollRectPlayerCards.content.anchoredPosition = pos;
                _scrollRectPlayerCards.UpdateVisibilityOfChildren();
            }
        }

        // --------------------------------------------- Callbacks ---------------------------------------------

        private void OnCardClicked(IPlayerCardEntity player)
        {
            // A click on a card selects it with an animated scroll.
            SelectPlayer(player, true);
        }

        private void OnScrolled(Vector2 pos)
        {
            if (_playerCards.Count == 0)
            {
                return;
            }

            var content = _scrollRectPlayerCards.content;
            var width = _playerCards[0].RectTransform.rect.width;

            var xPos = content.anchoredPosition.x;
            // Converts the content offset into a slot count. For example, x = -500 with a card
            // width of 200 gives 500 / 230 ≈ 2.17.
            var slotPosition = -xPos / (width + GapX);
            var wholeSlots = (int) Mathf.Floor(slotPosition);
            // Rounds the slot to the nearest whole number and turns it into a 1-based card number:
            // 2.17 gives card 3, and 2.5 gives card 4. This is the inverse of
            // SetPlayerSliderPosition, where card 3 sits at x = -460.
            var cardNumber = (slotPosition < wholeSlots + 0.5f) ? wholeSlots + 1 : wholeSlots + 2;
            // Overscroll past either end gives a card number outside 1..Count, and those positions
            // are ignored.
            if (!MathUtils.IsBetween(cardNumber, 1, _playerCards.Count))
            {
                return;
            }

            // The outline follows the scroll position continuously, before any snapping happens.
            if (cardNumber - 1 != _currentIndex)
            {
                _playerCards[_currentIndex].SetOutline(false);
                _playerCards[cardNumber - 1].SetOutline(true);

                _currentIndex = cardNumber - 1;
            }

            // If the player was scrolled
            if (_scrollRectPlayerCards.IsBeingDragged)
            {
                // While the user is still dragging, only the outline moves.
                return;
            }

            // The view only snaps once the inertia has slowed to a speed between 2 and 300. Faster
            // movement is left to run on, and slower movement is treated as already at rest.
            float veloX = Mathf.Abs(_scrollRectPlayerCards.velocity.x);
            if (veloX < 2 || veloX > 300)
            {
                return;
            }

            // The inertia is stopped first, so the animated snap to the nearest card does not
            // fight the scroll rect's own movement.
            _scrollRectPlayerCards.StopMovement();
            SelectPlayer(_playerCards[cardNumber - 1].Player, true);
        }

        private void OnPlayerChosen()
        {
            // The current card's player is the one acted on.
            IPlayerMarketValuesEntity playerToDispatchToResolver = _playerCards[_currentIndex].Player;
            // If the current player is the same object as the view's "Player" parameter, null is
            // dispatched instead. This matches the "remove" caption that SelectPlayer shows for
            // that player.
            OnPlayerSelectSignal.Dispatch((playerToDispatchToResolver == (ViewParams["Player"] as IPlayerCardEntity)) ? null : playerToDispatchToResolver);
        }
    }
}
