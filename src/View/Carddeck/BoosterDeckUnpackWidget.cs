/*
 * Plays the booster-unpacking sequence. The packs slide into the widget's centre, the unpacked
 * cards are built from pooled BoosterCard views, the top pack burns away, and the cards are laid
 * out in a two-column scrolling list before the shelve button appears. UnpackBoosterDecks starts
 * the chain, and DOTween callbacks and the pack's burn-down signal drive it on through OnCentered
 * and OnPackBurnedDown. The shelve button only raises OnShelve; the owner then takes the cards
 * with GetShownCards.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using FluorineFx;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.pool.api;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Carddeck {
    public class BoosterDeckUnpackWidget : ViewWidget {
        
        public Signal OnShelve = new Signal();
        
        [Inject(ViewElementType.BoosterCardMedium)]
        public IPool<GameObject> BoosterCardPool { get; set; }
        
        [Inject]
        public IDataStorage DataStorage { get; set; }
        
        [Inject]
        public GameLoca Loca { get; set; }
        
        [Inject]
        public ShowCardInfoPopupSignal ShowCardInfoPopupSignal { get; set; }
        
        [Inject]
        public ViewController ViewController { get; set; }
        
        [SerializeField]
        private Button _btnShelve;
        
        [SerializeField]
        private ScrollRect _cardList;
        
        [SerializeField]
        private CanvasGroup _pnlButton;
        
        private BoosterPack[] _boosterPacks;

        private List<BoosterCard> _shownCards;

        private ASObject[] _unpackedCards;
        
        protected override void Start() {
            base.Start();
            
            _btnShelve.onClick.AddListener(OnShelveClicked);
        }

        protected override void OnDestroy() {
            _btnShelve.onClick.RemoveListener(OnShelveClicked);
            
            base.OnDestroy();
        }
        
        public void UnpackBoosterDecks(ASObject[] unpackedCards, BoosterPack[] boosterPacks) {
            _unpackedCards = unpackedCards;
            _boosterPacks = boosterPacks;
            
            // The button panel stays invisible and inert until the cards are laid out in
            // OnPackBurnedDown.
            _pnlButton.alpha = 0;
            _pnlButton.interactable = false;

            Sequence sequence = DOTween.Sequence();

            foreach (BoosterPack boosterPack in _boosterPacks) {
                boosterPack.RectTransform.SetParent(RectTransform, false);
                boosterPack.RectTransform.anchoredPosition = new Vector2(0, 400);
                boosterPack.RectTransform.pivot = new Vector2(0.5f, 0.5f);
                boosterPack.CanvasGroup.interactable = false;

                // Join runs every pack's move at the same time. Each pack starts at y 400 and ends
                // at minus half the widget height after a 0.25 s delay, for example at y -500 in a
                // widget 1000 units tall.
                sequence.Join(boosterPack.RectTransform.DOAnchorPos(new Vector2(0, -RectTransform.rect.height*0.5f), 0.5f).SetEase(Ease.OutSine, 1.2f).SetDelay(0.25f));
            }

            // OnCentered runs 0.2 s after the last move ends.
            sequence.AppendInterval(0.2f).OnComplete(OnCentered);
        }
        
        private void OnCentered() {
            _shownCards = new List<BoosterCard>();

            CardsAggregate cardStructure = DataStorage.Get<CardsAggregate>();

            foreach (ASObject data in _unpackedCards) {
                CardEntity dataCard = cardStructure.GetCardByRowId(Convert.ToUInt32(data["id"]));

                int amount = Convert.ToInt32(data["cnt"]);

                // With one pack every copy gets its own card; with several packs, one card per
                // card id carries the whole count. For example, cnt 3 gives three cards of amount
                // 1 from one pack, but one card of amount 3 from two packs.
                if (_boosterPacks.Length <= 1) {
                    for (int i = 0; i < amount; i++) {
                        BoosterCard card = CreateCard(dataCard, 1);

                        _shownCards.Add(card);
                    }
                }
                else {
                    BoosterCard card = CreateCard(dataCard, amount);

                    _shownCards.Add(card);
                }
            }

            _unpackedCards = null;

            // Only the last pack stays on screen and burns down, while the others are destroyed at
            // once. With an empty pack array no burn-down starts, so OnPackBurnedDown never runs.
            for (int i = 0; i < _boosterPacks.Length; i++) {
                BoosterPack boosterPack = _boosterPacks[i];

                if (i == _boosterPacks.Length - 1) {
                    boosterPack.RectTransform.SetAsLastSibling();
                    boosterPack.OnBurnDownComplete.AddOnce(OnPackBurnedDown);
                    boosterPack.BurnDown();
                }
                else {
                    Destroy(boosterPack.gameObject);
                }
            }
        }
        
        private void OnPackBurnedDown(BoosterPack boosterPack) {
            Destroy(boosterPack.gameObject);
            
            _boosterPacks = null;

            Sequence sequence = DOTween.Sequence();

            // Even indices go to the left column at minus 20% of the width, and odd indices go to
            // the right column at plus 20%.
            float offsetX = -RectTransform.rect.width * 0.2f;
            float currentY = -40;

            for (int i = 0; i < _shownCards.Count; i++) {
                BoosterCard card = _shownCards[i];

                card.RectTransform.SetParent(_cardList.content, false);
                card.RectTransform.SetAsFirstSibling();
                
                sequence.Join(card.RectTransform.DOAnchorPos(new Vector2(i%2 == 0 ? offsetX : -offsetX, currentY), 0.2f).SetEase(Ease.OutSine).SetDelay(0.1f));

                // The row offset advances only after a right-column card or after the final card.
                // For example, with three cards 200 tall, cards 0 and 1 sit at y -40, card 2 sits
                // at y -280, and currentY ends at -520.
                if (i % 2 == 0 && i < _shownCards.Count - 1) {
                    continue;
                }

                currentY -= card.RectTransform.rect.height + 40;
            }

            // The content height is the rows' extent plus 180. In the three-card example that is
            // 520 + 180 = 700.
            _cardList.content.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, -currentY + 160 + 20);

            _cardList.verticalNormalizedPosition = 1;

            // After a 0.3 s delay the list scrolls from top to bottom over 0.2 s plus 0.1 s per
            // card. It then waits and returns to the top over 1 s, which previews every card.
            DOTween.Sequence().Append(DOTween.To(() => _cardList.verticalNormalizedPosition, x => _cardList.verticalNormalizedPosition = x, 0, 0.2f + _shownCards.Count * 0.1f).SetEase(Ease.InOutSine).SetDelay(0.3f)).AppendInterval(0.5f).Append(DOTween.To(() => _cardList.verticalNormalizedPosition, x => _cardList.verticalNormalizedPosition = x, 1, 1f).SetEase(Ease.InOutSine).SetDelay(0.5f));

            _pnlButton.alpha = 1;
            _pnlButton.interactable = true;

            _btnShelve.GetComponentInChildren<Text>().text = Loca.GetText("label_sortcards_caps");
        }

        private void OnCardClicked(CardEntity dataCard) {
            ShowCardInfoPopupSignal.Dispatch(dataCard, false);
        }

        private void OnShelveClicked() {
            OnShelve.Dispatch();
        }
        
        /// <summary>
        /// The card is registered with the view context before use. It is placed under the widget
        /// beneath earlier siblings, offset down by half the widget height less half the card
        /// height. Clicking it opens the info popup.
        /// </summary>
        private BoosterCard CreateCard(CardEntity dataCard, int amount) {
            BoosterCard card = BoosterCardPool.GetInstance().GetComponent<BoosterCard>();

            ViewController.AddToContext(card);

            card.RectTransform.SetParent(RectTransform, false);
            card.RectTransform.SetAsFirstSibling();
            card.RectTransform.anchoredPosition = new Vector2(0, -RectTransform.rect.height * 0.5f + card.RectTransform.rect.height * 0.5f);
            card.SetData(dataCard);
            card.SetAmount(amount, true);
            card.ClickSignal.AddListener(OnCardClicked);
            card.Show();
            
            return card;
        }

        /// <summary>
        /// Hands the cards over and clears the list. It must therefore be called after OnCentered
        /// has built the list, and at most once per unpack.
        /// </summary>
        public BoosterCard[] GetShownCards() {
            BoosterCard[] cards = _shownCards.ToArray();
            
            _shownCards = null;
            
            return cards;
        }
    }
}
