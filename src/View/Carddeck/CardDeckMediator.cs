/*
 * Connects CardDeckScreen to the booster and card-sorting services through request and response
 * signals. It fetches the player's booster decks on registration and after every sort, and shows
 * them or a card category when the view appears. It sends an unpack request when a pack is clicked
 * and sends the unpacked cards off for sorting when the player shelves them. Response listeners
 * are attached just before each request, mostly as one-shot listeners, and OnRemove detaches them
 * all in case a response is still pending.
 */
using System.Collections.Generic;
using FluorineFx;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using ELVABEX.MVCS.View.Shop;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View.Carddeck {
    [Mediates(typeof (CardDeckScreen))]
    public class CardDeckMediator : Mediator {
        [Inject]
        public CardDeckBoosterAggregateRequestSignal BoosterRequestSignal { get; set; }
        
        [Inject]
        public CardDeckBoosterAggregateResponseSignal BoosterResponseSignal { get; set; }
        
        [Inject]
        public CacheControlSignal CacheControlSignal { get; set; }
        
        [Inject]
        public CardStacksAggregateChangedSignal CardStacksAggregateChangedSignal { get; set; }
        
        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }
        
        [Inject]
        public IDataStorage DataStorage { get; set; }
        
        [Inject]
        public ShowCardInfoPopupSignal ShowCardInfoPopupSignal { get; set; }
        
        [Inject]
        public ShowUnpackAnimationSignal ShowUnpackAnimationSignal { get; set; }
        
        [Inject]
        public SortCardsRequestSignal SortCardsRequestSignal { get; set; }
        
        [Inject]
        public SortCardsResponseSignal SortCardsResponseSignal { get; set; }
        
        [Inject]
        public UnpackBoosterDeckRequestSignal UnpackBoosterDeckRequestSignal { get; set; }
        
        [Inject]
        public CardDeckScreen View { get; set; }

        private List<CardDeckBoosterEntity> _boosterDecks;

        private ASObject[] _unpackedCards;

        public override void OnRegister() {
            // The deck is built from the stored aggregates and the config before the booster
            // request goes out.
            View.InitDeck(DataStorage.Get<CardsAggregate>(), DataStorage.Get<CardStacksAggregate>(), DataStorage.Get<ConfigGameEntity>().CardDeckStructure);
            
            CallBoosterDecks();

            View.BtnBoosterDecks.onClick.AddListener(OnBoosterTabSelected);
            
            View.BoosterPackClickSignal.AddListener(OnBoosterDeckUnpackTriggered);
            View.CardClickSignal.AddListener(OnCardClicked);
            View.DeckUnpackWidget.OnShelve.AddListener(OnShelveClicked);
            View.ShownSignal.AddListener(OnViewShown);

            CacheControlSignal.AddListener(OnCacheControl);
            CardStacksAggregateChangedSignal.AddListener(OnCardStacksChanged);

            // If the view was already shown before registration, its ShownSignal for that showing
            // has already passed, so the handler is called directly.
            if (View.IsShown) {
                OnViewShown();
            }
        }

        public override void OnRemove() {
            View.BtnBoosterDecks.onClick.RemoveListener(OnBoosterTabSelected);
            
            View.BoosterPackClickSignal.RemoveListener(OnBoosterDeckUnpackTriggered);
            View.CardClickSignal.RemoveListener(OnCardClicked);
            View.DeckUnpackWidget.OnShelve.RemoveListener(OnShelveClicked);
            View.ShownSignal.RemoveListener(OnViewShown);
            
            BoosterResponseSignal.RemoveListener(OnBoostersReceived);
            CacheControlSignal.RemoveListener(OnCacheControl);
            CardStacksAggregateChangedSignal.RemoveListener(OnCardStacksChanged);
            ShowUnpackAnimationSignal.RemoveListener(OnShowUnpackAnimation);
            SortCardsResponseSignal.RemoveListener(OnCardsSorted);
        }

        private void OnViewShown() {
            // A direct category selection needs both category and context to be non-empty.
            // Otherwise the booster decks are shown if any exist, with the action category as the
            // fallback.
            if (View.ViewParams.ContainsKey("category") && View.ViewParams.ContainsKey("context")) {
                string category = (string)View.ViewParams["category"];
                string context = (string)View.ViewParams["context"];

                if (!string.IsNullOrEmpty(category) && !string.IsNullOrEmpty(context)) {
                    View.SelectCardCategory(category, context, true);

                    return;
                }
            }

            if (_boosterDecks != null && _boosterDecks.Count > 0) {
                View.ShowBoosterDecks(_boosterDecks);
            }
            else {
                View.SelectCardCategory("action");
            }
        }

        private void CallBoosterDecks() {
            // The listener is added before the dispatch so that a response raised during Dispatch
            // isn't missed. OnBoostersReceived removes it again after one response.
            BoosterResponseSignal.AddListener(OnBoostersReceived);
            BoosterRequestSignal.Dispatch();
        }

        private void OnBoostersReceived(List<CardDeckBoosterEntity> boosterDecks) {
            BoosterResponseSignal.RemoveListener(OnBoostersReceived);
            
            _boosterDecks = boosterDecks;

            if (!View.BtnBoosterDecks.interactable) {
                // Refresh the view if BoosterPacks has been refreshed while still shown
                View.ShowBoosterDecks(_boosterDecks);
            }
        }
        
        private void OnBoosterTabSelected() {
            if (_boosterDecks == null) {
                return;
            }
            
            View.ShowBoosterDecks(_boosterDecks);
        }

        private void OnBoosterDeckUnpackTriggered(int index, BoosterPack[] boosterPacks) {
            // When there are no decks to open, the click leads to the booster shop instead,
            // passing this mediator's type to build the shop's view params.
            if (_boosterDecks == null || _boosterDecks.Count <= 0) {
                ChangeViewSignal.Dispatch(new ChangeViewVo(typeof (BoosterPacksShopView), BoosterPacksShopMediator.CreateViewParams(GetType())));

                return;
            }
            
            ShowUnpackAnimationSignal.AddOnce(OnShowUnpackAnimation);
            // A negative index sends an empty deck id. The one-shot animation listener is
            // registered before the request for the same reason as in CallBoosterDecks.
            UnpackBoosterDeckRequestSignal.Dispatch(index >= 0 ? _boosterDecks[index].Id : string.Empty, boosterPacks);
        }

        private void OnShowUnpackAnimation(ASObject[] unpackedCards, BoosterPack[] boosterPacks) {
            // An empty unpack result shows nothing and leaves any earlier stored cards in place.
            if (unpackedCards.Length <= 0) {
                return;
            }

            _unpackedCards = unpackedCards;

            View.ShowUnpackView(_unpackedCards, boosterPacks);
        }

        private void OnCardClicked(CardEntity card) {
            // Card clicks are ignored when there is no category param. The popup flag is true only
            // when a non-empty context is set.
            if (!View.ViewParams.ContainsKey("category")) {
                return;
            }

            ShowCardInfoPopupSignal.Dispatch(card, !string.IsNullOrEmpty((string) View.ViewParams["context"]));
        }

        private void OnShelveClicked() {
            if (_unpackedCards == null || _unpackedCards.Length < 0) {
                return;
            }

            // Sorting sends the cards stored from the last unpack. OnCardsSorted then hides the
            // unpack view and fetches the boosters again.
            SortCardsResponseSignal.AddOnce(OnCardsSorted);
            SortCardsRequestSignal.Dispatch(_unpackedCards);
        }
        
        private void OnCardsSorted() {
            View.HideUnpackView();
            
            // Request a refresh
            CallBoosterDecks();
        }

        private void OnCardStacksChanged(CardStacksAggregate cardStacks) {
            View.UpdateCardStacks(cardStacks);
        }
        
        private void OnCacheControl(CacheControlEntity cacheControl) {
            // Only cardDeckBooster invalidations trigger a refetch, and only while the view is
            // hidden. A shown view keeps its current list.
            if (cacheControl.Context == "cardDeckBooster") {
                if (!View.IsShown) {
                    CallBoosterDecks();
                }
            }
        }
    }
}
