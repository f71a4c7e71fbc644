/*
 * Mediates StarsShopView. Showing the view, or any change in shop offer states, subscribes to the
 * offers response and dispatches the request. The response handler unsubscribes itself, keeps the
 * list and hands it to the view. Slide changes and club resource changes refresh the price label
 * and buy button. Buy dispatches a booking for the offer at the selected index, which matches the
 * list because the view builds one slide per offer in order.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    [Mediates(typeof(StarsShopView))]
    public class StarsShopMediator : strange.extensions.mediation.impl.Mediator
    {
        /// <summary>
        /// Last list received. Null until the first response, which OnSlideChanged checks for.
        /// </summary>
        private List<SaiShopProductEntity> _starsOffers;

        #region Injections

        [Inject]
        public BookStarsOfferRequestSignal BookSignal { get; set; }
        [Inject]
        public ClubResourcesChangedSignal ClubResourcesChangedSignal { get; set; }
        [Inject]
        public StarsOffersRequestSignal OffersRequestSignal { get; set; }
        [Inject]
        public StarsOffersResponseSignal OffersResponseSignal { get; set; }
        [Inject]
        public ShopOfferStatesChangedSignal ShopOfferStatesChangedSignal { get; set; }
        [Inject]
        public StarsShopView View { get; set; }

        #endregion

        #region Lifecycle Methods

        public override void OnRegister()
        {
            View.BtnBuy.onClick.AddListener(OnBuyTriggered);
            View.ItemsSlideShow.OnSlideIndexChanged.AddListener(OnSlideChanged);

            View.ShownSignal.AddListener(OnViewShown);

            ClubResourcesChangedSignal.AddListener(OnClubResourcesChanged);

            ShopOfferStatesChangedSignal.AddListener(OnShopOfferStatesChanged);

            // ShownSignal may already have fired before registration. Calling the handler directly
            // makes sure offers still get loaded.
            if (View.IsShown) {
                OnViewShown();
            }
        }

        public override void OnRemove()
        {
            View.BtnBuy.onClick.RemoveListener(OnBuyTriggered);
            View.ItemsSlideShow.OnSlideIndexChanged.RemoveListener(OnSlideChanged);

            View.ShownSignal.RemoveListener(OnViewShown);

            ClubResourcesChangedSignal.RemoveListener(OnClubResourcesChanged);

            ShopOfferStatesChangedSignal.RemoveListener(OnShopOfferStatesChanged);

            // Removed here too because a request may still be pending when the mediator is
            // removed.
            OffersResponseSignal.RemoveListener(OnOffersReceived);
        }

        #endregion

        #region View Methods

        private void OnViewShown()
        {
            // Subscribing before dispatching means a response sent during the dispatch itself is
            // still received.
            OffersResponseSignal.AddListener(OnOffersReceived);
            OffersRequestSignal.Dispatch();
        }

        private void OnOffersReceived(List<SaiShopProductEntity> starsOffers)
        {
            OffersResponseSignal.RemoveListener(OnOffersReceived);

            _starsOffers = starsOffers;
            View.SetOffers(_starsOffers);
        }

        private void OnSlideChanged(int newIndex, int oldIndex)
        {
            // -1 means no slide is selected. A null list means no response has arrived yet. Each
            // of these, and an index past the list, shows "-" and disables buy.
            if (newIndex == -1 || _starsOffers == null || newIndex >= _starsOffers.Count)
            {
                View.ShowPrice("-", false);
                return;
            }
            SaiShopProductEntity offer = _starsOffers[newIndex];
            // canAfford is always true on this path. The old price is shown only for user offers
            // of type "price".
            View.ShowPrice(offer.LocalizedPrice, true, offer.IsUserOffer && offer.UserOfferType == "price" ? offer.OldLocalizedPrice : null);
        }

        #endregion

        #region Model Event Handler

        private void OnBuyTriggered()
        {
            if (View.ItemsSlideShow.SelectedIndex == -1)
            {
                return;
            }
            // Uses the selected slide's index directly into the last received list.
            BookSignal.Dispatch(_starsOffers[View.ItemsSlideShow.SelectedIndex]);
        }

        private void OnClubResourcesChanged(ClubResourcesEntity clubresources)
        {
            if (View.ItemsSlideShow.SelectedIndex == -1)
            {
                return;
            }
            // Re-runs the price update for the current slide. oldIndex is passed as 0 and
            // OnSlideChanged does not read it.
            OnSlideChanged(View.ItemsSlideShow.SelectedIndex, 0);
        }

        private void OnShopOfferStatesChanged(ShopOfferStatesEntity shopOfferStates)
        {
            // Refetches the whole offer list so the slides reflect the new states.
            OnViewShown();
        }

        #endregion

        public static ViewParams CreateViewParams(Type callingType)
        {
            return new ViewParams(callingType);
        }
    }
}
