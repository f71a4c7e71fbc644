/*
 * Connects the premium shop screen to the offer request and response signals, account and resource
 * data, and the booking signal. Each time the view is shown, or a cache-control message names the
 * premium offers data, it subscribes for one response and dispatches a request. The response is
 * stored and passed to the view. Slide changes and club resource updates recompute the price text
 * and whether buying is enabled, and the buy button books the offer at the selected slide index.
 * These index lookups rely on the view building its slides in the same order as the stored list.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View.Shop {
    [Mediates(typeof (PremiumShopView))]
    public class PremiumShopMediator : Mediator {
        /// <summary>
        /// Latest offers from the response, in slide order, looked up by the slide show's selected
        /// index.
        /// </summary>
        private List<PremiumOfferEntity> _premiumOffers;

        public PremiumShopMediator() {}

        [Inject]
        public BookPremiumOfferRequestSignal BookPremiumOfferRequestSignal {
            get;
            set;
        }

        [Inject]
        public CacheControlSignal CacheControlSignal {
            get;
            set;
        }

        [Inject]
        public ClubResourcesChangedSignal ClubResourcesChangedSignal {
            get;
            set;
        }

        [Inject]
        public GameConversion Conversion {
            get;
            set;
        }

        [Inject]
        public IDataStorage DataStorage {
            get;
            set;
        }

        [Inject]
        public InAppBillingManager InAppBillingManager {
            get;
            set;
        }

        [Inject]
        public GameLoca Loca {
            get;
            set;
        }

        [Inject]
        public PremiumOffersRequestSignal RequestSignal {
            get;
            set;
        }

        [Inject]
        public PremiumOffersResponseSignal ResponseSignal {
            get;
            set;
        }

        [Inject]
        public GameTime ServerTime {
            get;
            set;
        }

        [Inject]
        public PremiumShopView View {
            get;
            set;
        }

        public override void OnRegister() {
            View.BtnBuy.onClick.AddListener(OnBuyTriggered);
            View.ItemsSlideShow.OnSlideIndexChanged.AddListener(OnSlideChanged);
            View.ShownSignal.AddListener(OnViewShown);
            ClubResourcesChangedSignal.AddListener(OnClubResourcesChanged);
            CacheControlSignal.AddListener(OnCacheControl);
            AccountEntity account = DataStorage.Get<AccountEntity>();
            // Remaining premium days are rounded; for example, 2.6 days left shows as 3, and a
            // past end date gives zero or less.
            View.SetPremiumState(Mathf.RoundToInt((float) account.PremiumUntil.Subtract(ServerTime.GetTime(true)).TotalDays), account.WasPremium);
            // Handles a view that was already shown before registration, so the first request
            // still goes out.
            if (View.IsShown) {
                OnViewShown();
            }
        }

        public override void OnRemove() {
            View.BtnBuy.onClick.RemoveListener(OnBuyTriggered);
            View.ItemsSlideShow.OnSlideIndexChanged.RemoveListener(OnSlideChanged);
            View.ShownSignal.RemoveListener(OnViewShown);
            ClubResourcesChangedSignal.RemoveListener(OnClubResourcesChanged);
            CacheControlSignal.RemoveListener(OnCacheControl);
            ResponseSignal.RemoveListener(OnOffersReceived);
        }

        /// <summary>
        /// The response listener is added per request and removed on the first response, so each
        /// request leads to one SetOffers call.
        /// </summary>
        private void OnViewShown() {
            ResponseSignal.AddListener(OnOffersReceived);
            RequestSignal.Dispatch();
        }

        private void OnCacheControl(CacheControlEntity cacheControl) {
            if (cacheControl.Call == "getData" && cacheControl.Context == "premiumAccountOffers") {
                OnViewShown();
            }
        }

        private void OnOffersReceived(List<PremiumOfferEntity> premiumOffers) {
            ResponseSignal.RemoveListener(OnOffersReceived);
            _premiumOffers = premiumOffers;
            View.SetOffers(_premiumOffers);
        }

        /// <summary>
        /// Buying is enabled when the offer is free or the club has enough stars, and the purchase
        /// would not push premium past the configured maximum. Example: 20 days left, a 90-day
        /// offer and a maximum of 100 gives 110 &gt; 100, so buying is disabled even when
        /// affordable.
        /// </summary>
        private void OnSlideChanged(int newIndex, int oldIndex) {
            PremiumOfferEntity offer = _premiumOffers[newIndex];
            int remainingDays = Mathf.RoundToInt((float) DataStorage.Get<AccountEntity>().PremiumUntil.Subtract(ServerTime.GetTime(true)).TotalDays);
            int maxDays = DataStorage.Get<ConfigGameEntity>().MaxPremiumDays;
            View.ShowPrice(offer.IsFree ? Loca.GetText("label_offer_free_caps") : Conversion.NumToString(offer.Price, 0), true,
                           (offer.IsFree || DataStorage.Get<ClubResourcesEntity>().Stars >= offer.Price) && !(remainingDays + offer.Days > maxDays));
        }

        private void OnClubResourcesChanged(ClubResourcesEntity clubResources) {
            // A selected index of -1 means no slide is selected yet, so there is no offer to
            // reprice.
            if (View.ItemsSlideShow.SelectedIndex == -1) {
                return;
            }
            View.SetPremiumState(Mathf.RoundToInt((float) clubResources.PremiumUntil.Subtract(ServerTime.GetTime(true)).TotalDays),
                                 DataStorage.Get<AccountEntity>().WasPremium);
            // Reuses the slide handler to refresh the price and affordability; oldIndex is not
            // read there.
            OnSlideChanged(View.ItemsSlideShow.SelectedIndex, 0);
        }

        private void OnBuyTriggered() {
            if (View.ItemsSlideShow.SelectedIndex == -1) {
                return;
            }
            BookPremiumOfferRequestSignal.Dispatch(_premiumOffers[View.ItemsSlideShow.SelectedIndex]);
        }

        public static ViewParams CreateViewParams(Type callingType) {
            return new ViewParams(callingType);
        }
    }
}
