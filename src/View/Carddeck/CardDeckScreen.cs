/*
 * Screen that lists the player's cards by category, or the booster packs they own, in a scroll
 * list built from pooled card and pack views. InitDeck must run first to supply the cards, the
 * stacks and the category-to-row-id map that SelectCardCategory and PrepareCardList read.
 * UpdateCardStacks later refreshes amounts in place. Each pooled view is added to the view context
 * and tracked in _shownBoosterCards or _shownBoosterPacks, and ClearList reverses both and returns
 * the view to its pool. Clicks leave as CardClickSignal and BoosterPackClickSignal, and
 * ShowUnpackView and HideUnpackView fade the unpack widget in and out.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FluorineFx;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.mediation.api;
using strange.extensions.pool.api;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Carddeck
{
    public class CardDeckScreen : Screen
    {
        /// <summary>
        /// Scale applied to every pack view. ShowBoosterDecks multiplies each pack's rect height by
        /// it when stacking, because rect size ignores localScale.
        /// </summary>
        private const float BoosterPackScaleFactor = 2f;

        [SerializeField]
        private BoosterDeckUnpackWidget _boosterDeckUnpackWidget;

        [SerializeField]
        private Button _btnActionCards;

        [SerializeField]
        private Button _btnBoosterDecks;

        [SerializeField]
        private Button _btnOpenAllDecks;

        [SerializeField]
        private Button _btnPlayerCards;

        [SerializeField]
        private Button _btnSpecialCards;

        [SerializeField]
        private Button _btnTrainingCards;

        /// <summary>
        /// Maps a category key such as "action" or "player" to the row ids of its cards, in display
        /// order. PrepareCardList groups cards into one row only while neighbouring row ids share a
        /// Name.
        /// </summary>
        private Dictionary<string, List<uint>> _cardDeckStructure;
        private CardsAggregate _cards;

        [SerializeField]
        private ExtendedScrollRect _cardsList;

        private CardStacksAggregate _cardStacks;

        [SerializeField]
        private Image _imgContext;

        [SerializeField]
        private CanvasGroup _pnlContext;

        [SerializeField]
        private CanvasGroup _pnlOpenAll;

        /// <summary>
        /// Pooled views currently parented under the list. ClearList returns only the views listed
        /// here to their pools, so a view that is not added here is never released by it.
        /// </summary>
        private List<BoosterCard> _shownBoosterCards;
        private List<BoosterPack> _shownBoosterPacks;

        /// <summary>
        /// Carries the clicked pack's index in _shownBoosterPacks with a one-element array, or -1
        /// with every shown pack when the open-all button is pressed.
        /// </summary>
        public Signal<int, BoosterPack[]> BoosterPackClickSignal = new Signal<int, BoosterPack[]>();
        public Signal<CardEntity> CardClickSignal = new Signal<CardEntity>();

        [SerializeField]
        private Text _txtContext;

        [SerializeField]
        private Text _txtNoCards;

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject(ViewElementType.BoosterCardMedium)]
        public IPool<GameObject> BoosterCardPool { get; set; }

        [Inject(ViewElementType.BoosterPack)]
        public IPool<GameObject> BoosterPackPool { get; set; }

        public Button BtnBoosterDecks
        {
            get { return _btnBoosterDecks; }
        }

        public BoosterDeckUnpackWidget DeckUnpackWidget
        {
            get { return _boosterDeckUnpackWidget; }
        }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        /// <summary>
        /// Creates the tracking lists only if they are not already set. Later methods add to them
        /// without a null check, while ClearList tolerates null.
        /// </summary>
        protected override void Awake()
        {
            base.Awake();

            if (_shownBoosterCards == null)
            {
                _shownBoosterCards = new List<BoosterCard>();
            }

            if (_shownBoosterPacks == null)
            {
                _shownBoosterPacks = new List<BoosterPack>();
            }
        }

        /// <summary>
        /// Wires only the four category buttons and open-all. The booster-deck button gets no
        /// listener here; it is only exposed through BtnBoosterDecks.
        /// </summary>
        protected override void Start()
        {
            base.Start();

            _btnActionCards.onClick.AddListener(OnActionCategoryChosen);
            _btnOpenAllDecks.onClick.AddListener(OnOpenAllDecks);
            _btnPlayerCards.onClick.AddListener(OnPlayerCategoryChosen);
            _btnSpecialCards.onClick.AddListener(OnSpecialCategoryChosen);
            _btnTrainingCards.onClick.AddListener(OnTrainingCategoryChosen);
        }

        protected override void OnDestroy()
        {
            // Forces any running fade on the unpack widget to its end value before the views are
            // released.
            _boosterDeckUnpackWidget.CanvasGroup.DOComplete();

            // Takes every shown card and pack view out of the context and returns it to its pool.
            ClearList(true, true);

            _btnActionCards.onClick.RemoveListener(OnActionCategoryChosen);
            _btnOpenAllDecks.onClick.RemoveListener(OnOpenAllDecks);
            _btnPlayerCards.onClick.RemoveListener(OnPlayerCategoryChosen);
            _btnSpecialCards.onClick.RemoveListener(OnSpecialCategoryChosen);
            _btnTrainingCards.onClick.RemoveListener(OnTrainingCategoryChosen);

            base.OnDestroy();
        }

        /// <summary>
        /// Stores references only, and nothing is drawn until SelectCardCategory or
        /// ShowBoosterDecks is called. SelectCardCategory throws if this has not run, because it
        /// indexes _cardDeckStructure.
        /// </summary>
        public void InitDeck(CardsAggregate cards, CardStacksAggregate cardStacks,
            Dictionary<string, List<uint>> cardDeckStructure)
        {
            _cardDeckStructure = cardDeckStructure;
            _cards = cards;
            _cardStacks = cardStacks;
        }

        /// <summary>
        /// Resets every tab to clickable and hides the open-all panel. It then either shows a
        /// context header with the icon and label for cardContext, or disables the tab that matches
        /// cardCategory. An unknown category key throws KeyNotFoundException in PrepareCardList.
        /// </summary>
        public void SelectCardCategory(string cardCategory, string cardContext = null, bool showContext = false)
        {
            _btnBoosterDecks.interactable = true;
            _btnActionCards.interactable = true;
            _btnPlayerCards.interactable = true;
            _btnSpecialCards.interactable = true;
            _btnTrainingCards.interactable = true;

            _pnlOpenAll.alpha = 0f;
            _pnlOpenAll.blocksRaycasts = _pnlOpenAll.interactable = false;
            // Lets the list reach its bottom edge again; ShowBoosterDecks raises that edge by 182.
            _cardsList.transform.AsRectTransform().offsetMin = new Vector2(0, 0);
            // Scrolls back to the top for the new content.
            _cardsList.verticalNormalizedPosition = 1f;

            if (showContext)
            {
                _pnlContext.alpha = 1f;
                _pnlContext.blocksRaycasts = true;
                _imgContext.sprite = AssetManager.GetSprite(CardEntity.GetIconForContext(cardContext));
                _imgContext.SetNativeSize();
                _txtContext.text = Loca.GetText(CardEntity.GetLabelForContext(cardContext));
            }
            else
            {
                _pnlContext.alpha = 0f;
                _pnlContext.blocksRaycasts = false;

                // Keys other than these four leave every tab enabled.
                switch (cardCategory)
                {
                    case "action":
                        _btnActionCards.interactable = false;
                        break;
                    case "player":
                        _btnPlayerCards.interactable = false;
                        break;
                    case "training":
                        _btnTrainingCards.interactable = false;
                        break;
                    case "coupon":
                        _btnSpecialCards.interactable = false;
                        break;
                }
            }

            PrepareCardList(cardCategory, cardContext);
        }

        /// <summary>
        /// Walks the category's row ids in order and closes a group whenever the Name changes. Each
        /// group's visible stacks are placed as one fanned pile, stepping 160 units left and 40
        /// units down per card. When a context is given, only cards of that context with unplayed
        /// copies are shown.
        /// </summary>
        private void PrepareCardList(string cardCategory, string cardContext)
        {
            // Clears both lists, so no pack view from ShowBoosterDecks stays under the content.
            ClearList(true, true);

            List<uint> deckData = _cardDeckStructure[cardCategory];
            float yPos = 40f;

            List<CardEntity> playableCards = new List<CardEntity>();

            for (int i = 0; i < deckData.Count; i++)
            {
                // Unknown row ids are skipped.
                CardEntity card = _cards.GetCardByRowId(deckData[i]);

                if (card == null)
                {
                    continue;
                }

                if (!string.IsNullOrEmpty(cardContext) && card.Context != cardContext)
                {
                    continue;
                }

                var stack = _cardStacks.GetCardStackByCardId(card.Id);

                // Cards with no stack or a hidden stack are never placed. Without a context, every
                // visible stack is placed, even one with no unplayed copies left.
                if (stack != null && !stack.IsHidden)
                {
                    if (string.IsNullOrEmpty(cardContext) || stack.Amount - stack.Played > 0)
                    {
                        playableCards.Add(card);
                    }
                }

                // Closes the group at the last row id or when the next card's Name differs.
                if (i == deckData.Count - 1 || card.Name != _cards.GetCardByRowId(deckData[i + 1]).Name)
                {
                    // Centres the pile. With 3 cards, xPosDepth starts at 160 * 2 * 0.5 = 160 and
                    // then goes to 0 and -160, symmetric about x = 0.
                    float xPosDepth = 160f * (playableCards.Count - 1) * 0.5f;
                    BoosterCard boosterCard = null;

                    foreach (CardEntity playableCard in playableCards)
                    {
                        CardStackEntity playableCardDepth =
                            _cardStacks.GetCardStackByCardId(playableCard.Id);

                        boosterCard = BoosterCardPool.GetInstance().GetComponent<BoosterCard>();
                        ViewController.AddToContext(boosterCard);
                        boosterCard.RectTransform.SetParent(_cardsList.content, false);
                        boosterCard.RectTransform.anchoredPosition = new Vector2(xPosDepth, -yPos);
                        boosterCard.SetData(playableCard);
                        // Shows unplayed copies, so a stack with Amount 5 and Played 2 shows 3.
                        boosterCard.SetAmount(playableCardDepth.Amount - playableCardDepth.Played,
                            playableCardDepth.Usable);

                        // Only usable stacks get a click listener; the others are shown but send
                        // no click.
                        if (playableCardDepth.Usable)
                        {
                            boosterCard.ClickSignal.AddListener(OnCardClicked);
                        }

                        boosterCard.CanvasGroup.alpha = 1f;
                        _shownBoosterCards.Add(boosterCard);

                        xPosDepth -= 160f;
                        yPos += 40f; // 40px = distance
                    }

                    // increase ypos to set distance of next row
                    if (boosterCard != null)
                    {
                        // The next row starts one card height plus 40 below the last card's
                        // offset. For example, a 3-card row starting at 40 with 200-unit cards
                        // moves yPos 40 → 80 → 120 → 160, then to 160 + 200 + 40 = 400. A group
                        // whose cards were all filtered out adds no height, because boosterCard
                        // stays null.
                        yPos += boosterCard.RectTransform.rect.height + 40f;
                    }

                    playableCards.Clear();
                }
            }

            _txtNoCards.text = Loca.GetText("label_nocard");
            // The empty-state label shows only when no card view was placed.
            _txtNoCards.enabled = _shownBoosterCards.Count <= 0;
            // yPos has already passed the last row, so it serves directly as the content height.
            _cardsList.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, yPos);
            _cardsList.UpdateVisibilityOfChildren();
        }

        /// <summary>
        /// Refreshes the amount and listener of views already shown, without rebuilding the list.
        /// Cards whose visibility changed appear or vanish only on the next SelectCardCategory.
        /// </summary>
        public void UpdateCardStacks(CardStacksAggregate cardStacks)
        {
            _cardStacks = cardStacks;

            foreach (BoosterCard card in _shownBoosterCards)
            {
                // Shows unplayed copies as in PrepareCardList, and only usable cards take clicks.
                CardStackEntity stack = _cardStacks.GetCardStackByCardId(card.CardId);
                card.SetAmount(stack.Amount - stack.Played, stack.Usable);
                // Removing before the conditional add stops a card from holding the listener twice
                // across repeated updates.
                card.ClickSignal.RemoveListener(OnCardClicked);

                if (stack.Usable)
                {
                    card.ClickSignal.AddListener(OnCardClicked);
                }
            }
        }

        /// <summary>
        /// Switches the list to booster packs. It disables the booster tab, shows the open-all
        /// panel and stacks one pooled, double-scale pack view per entry, centred at the top.
        /// </summary>
        public void ShowBoosterDecks(List<CardDeckBoosterEntity> boosterDecks)
        {
            // Clears cards only if the booster tab was still clickable, which means a card
            // category was showing. Packs are always cleared, but the content height is reset only
            // when cards are cleared too.
            ClearList(_btnBoosterDecks.interactable);
            
            _btnBoosterDecks.interactable = false;
            _btnActionCards.interactable = true;
            _btnPlayerCards.interactable = true;
            _btnSpecialCards.interactable = true;
            _btnTrainingCards.interactable = true;

            _pnlContext.alpha = 0f;
            _pnlContext.blocksRaycasts = false;

            _pnlOpenAll.alpha = 1f;
            _pnlOpenAll.blocksRaycasts = _pnlOpenAll.interactable = true;

            // With no packs the button shows the "label_goshop_caps" text instead of
            // "label_unwrapall_caps". Its click still runs OnOpenAllDecks, which then sends -1
            // with an empty array.
            _btnOpenAllDecks.GetComponentInChildren<Text>().text =
                boosterDecks.Count <= 0 ? Loca.GetText("label_goshop_caps") : Loca.GetText("label_unwrapall_caps");
            _btnOpenAllDecks.interactable = true;

            // Raises the list's bottom edge by 182 units; SelectCardCategory sets it back to 0.
            _cardsList.transform.AsRectTransform().offsetMin = new Vector2(0, 182);

            float yPos = 40f;

            foreach (var boosterDeck in boosterDecks)
            {
                BoosterPackEntity boosterPack = boosterDeck.BoosterPack;
                BoosterPack packView = BoosterPackPool.GetInstance().GetComponent<BoosterPack>();
                ViewController.AddToContext(packView);

                packView.RectTransform.SetParent(_cardsList.content, false);
                // Top-centre anchors and pivot make anchoredPosition (0, -yPos) put each pack's
                // top edge yPos below the top of the content.
                packView.RectTransform.anchorMax = new Vector2(0.5f, 1f);
                packView.RectTransform.anchorMin = new Vector2(0.5f, 1f);
                packView.RectTransform.pivot = new Vector2(0.5f, 1f);
                packView.RectTransform.localScale = new Vector3(BoosterPackScaleFactor, BoosterPackScaleFactor);
                packView.RectTransform.anchoredPosition = new Vector2(0f, -yPos);
                packView.SetData(boosterPack.BoosterPackName, boosterPack.Rarity, boosterPack.PackType, false);
                packView.ClickSignal.AddListener(OnBoosterPackClicked);

                _shownBoosterPacks.Add(packView);

                // rect.height is unscaled, so it is multiplied by the scale factor. A 150-unit
                // pack advances yPos by 150 * 2 + 40 = 340.
                yPos += packView.RectTransform.rect.height * BoosterPackScaleFactor + 40f;
            }

            _txtNoCards.text = Loca.GetText("label_empty");
            _txtNoCards.enabled = boosterDecks.Count <= 0;
            _cardsList.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, yPos);
            _cardsList.UpdateVisibilityOfChildren();
        }

        private void OnBoosterPackClicked(BoosterPack boosterPack)
        {
            // IndexOf gives the pack's position in display order. It returns -1 for an untracked
            // view, which is the same value that open-all sends.
            BoosterPackClickSignal.Dispatch(_shownBoosterPacks.IndexOf(boosterPack), new[] { boosterPack });
        }

        private void OnOpenAllDecks()
        {
            // Sends all shown packs in display order, or an empty array when none are shown.
            BoosterPackClickSignal.Dispatch(-1, _shownBoosterPacks.ToArray());
        }

        /// <summary>
        /// Reverses, per view, what the Show methods did: the view leaves the context, loses its
        /// click listener, is unparented and goes back to its pool. Destroyed entries are skipped
        /// through Unity's null comparison. The content height is reset to 100 only when both lists
        /// are cleared.
        /// </summary>
        private void ClearList(bool clearCards = true, bool clearPacks = true)
        {
            if (clearCards && _shownBoosterCards != null && _shownBoosterCards.Count > 0)
            {
                foreach (var boosterCard in _shownBoosterCards)
                {
                    if (boosterCard == null) continue;

                    ViewController.RemoveFromContext(boosterCard);
                    boosterCard.ClickSignal.RemoveListener(OnCardClicked);
                    boosterCard.RectTransform.SetParent(null, false);
                    // Finishes any tween on the card, such as the fly-out from HideUnpackView,
                    // before Reset runs.
                    boosterCard.RectTransform.DOComplete();
                    boosterCard.Reset();
                    BoosterCardPool.ReturnInstance(boosterCard.gameObject);
                }

                _shownBoosterCards.Clear();
            }

            if (clearPacks && _shownBoosterPacks != null && _shownBoosterPacks.Count > 0)
            {
                foreach (var boosterPack in _shownBoosterPacks)
                {
                    if (boosterPack == null) continue;

                    ViewController.RemoveFromContext(boosterPack);
                    boosterPack.ClickSignal.RemoveListener(OnBoosterPackClicked);
                    boosterPack.RectTransform.SetParent(null, false);
                    BoosterPackPool.ReturnInstance(boosterPack.gameObject);
                }

                _shownBoosterPacks.Clear();
            }

            if (clearCards && clearPacks)
            {
                _cardsList.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, 100f);
            }
        }

        /// <summary>
        /// Lets the widget build its unpacked cards from the ASObject data and the given packs. It
        /// then fades the widget in over 0.3 s and lets it take input.
        /// </summary>
        public void ShowUnpackView(ASObject[] unpackedCards, BoosterPack[] boosterPacks)
        {
            _boosterDeckUnpackWidget.UnpackBoosterDecks(unpackedCards, boosterPacks);

            _boosterDeckUnpackWidget.CanvasGroup.alpha = 0f;
            _boosterDeckUnpackWidget.CanvasGroup.DOFade(1f, 0.3f);
            _boosterDeckUnpackWidget.CanvasGroup.blocksRaycasts = _boosterDeckUnpackWidget.CanvasGroup.interactable =
                true;
        }

        /// <summary>
        /// Reparents each card shown in the widget to this screen and tweens it toward its category
        /// tab while it shrinks to zero; each finished shrink punches that tab. The cards join
        /// _shownBoosterCards, so when the whole sequence completes, ClearList(true, false) returns
        /// them to BoosterCardPool together with any listed cards, while packs stay.
        /// </summary>
        public void HideUnpackView()
        {
            var cards = _boosterDeckUnpackWidget.GetShownCards();

            Sequence tweenSet = DOTween.Sequence();

            foreach (var card in cards)
            {
                // worldPositionStays true keeps the card where it appeared while its parent
                // changes.
                card.RectTransform.SetParent(RectTransform, true);

                RectTransform rectTransButton;

                // Categories other than these four fly to the booster-deck tab.
                switch (card.CardCategory)
                {
                    case "action":
                        rectTransButton = _btnActionCards.transform.AsRectTransform();
                        break;
                    case "coupon":
                        rectTransButton = _btnSpecialCards.transform.AsRectTransform();
                        break;
                    case "player":
                        rectTransButton = _btnPlayerCards.transform.AsRectTransform();
                        break;
                    case "training":
                        rectTransButton = _btnTrainingCards.transform.AsRectTransform();
                        break;
                    default:
                        rectTransButton = _btnBoosterDecks.transform.AsRectTransform();
                        break;
                }

                // Shifts the tab's anchored x left by half this screen's width. For example, a tab
                // at x = 700 on a 1080-wide screen gives a target x of 160.
                Vector2 targetAnchorPos = new Vector2(rectTransButton.anchoredPosition.x - RectTransform.rect.width * 0.5f, rectTransButton.anchoredPosition.y);

                // Join runs every move and scale in parallel, each after a 0.05 s delay, so all
                // cards fly at once.
                tweenSet.Join(card.RectTransform.DOAnchorPos(targetAnchorPos, 0.2f).SetDelay(0.05f));
                tweenSet.Join(card.RectTransform.DOScale(Vector3.zero, 0.2f).SetDelay(0.05f).OnComplete(() =>
                {
                    // Completing the tab's previous punch first keeps overlapping punches from
                    // piling onto its scale.
                    rectTransButton.DOComplete();
                    rectTransButton.DOPunchScale(new Vector3(0.5f, 0.5f, 0.5f), 0.15f);
                }));

                _shownBoosterCards.Add(card);
            }

            tweenSet.OnComplete(() =>
            {
                ClearList(true, false);
            });

            // Fades the widget out over 0.4 s and blocks its input at once, while the reparented
            // cards keep flying.
            _boosterDeckUnpackWidget.CanvasGroup.alpha = 1f;
            _boosterDeckUnpackWidget.CanvasGroup.DOFade(0f, 0.4f);
            _boosterDeckUnpackWidget.CanvasGroup.blocksRaycasts = _boosterDeckUnpackWidget.CanvasGroup.interactable =
                false;
        }

        private void OnActionCategoryChosen()
        {
            // Category handlers pass no context, so the full category is listed with every tab but
            // the chosen one enabled.
            SelectCardCategory("action");
        }

        private void OnCardClicked(CardEntity card)
        {
            CardClickSignal.Dispatch(card);
        }

        private void OnPlayerCategoryChosen()
        {
            SelectCardCategory("player");
        }

        private void OnSpecialCategoryChosen()
        {
            SelectCardCategory("coupon");
        }

        private void OnTrainingCategoryChosen()
        {
            SelectCardCategory("training");
        }
    }
}
