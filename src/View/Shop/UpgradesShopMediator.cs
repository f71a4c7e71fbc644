/*
 * Runs the upgrades shop. Each show, and each cache-control notice for building upgrade offers,
 * requests the offer list; the one-shot response handler clears the selection and hands the offers
 * to the view. Selecting an offer sets the price label and enables Buy only when the club can
 * afford it, and a change in club resources repeats that check for the held offer. Buy sends a
 * booking request for the selected offer.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;

namespace ELVABEX.MVCS.View.Shop
{
    [Mediates(typeof(UpgradesShopView))]
    public class UpgradesShopMediator : Mediator
    {
        /// <summary>
        /// Null until an offer is selected and reset for every new offer list, so Buy does nothing
        /// in between.
        /// </summary>
        private UpgradeOfferEntity _selectedOffer;

        [Inject]
        public ClubResourcesChangedSignal ClubResourcesChangedSignal { get; set; }

        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public UpgradeOffersRequestSignal RequestSignal { get; set; }

        [Inject]
        public UpgradeOffersResponseSignal ResponseSignal { get; set; }

        [Inject]
        public UpgradesShopView View { get; set; }
        
        [Inject]
        public CacheControlSignal CacheControlSignal { get; set; }
        
        [Inject]
        public BookBuildingUpgradeOfferRequestSignal BookRequestSignal { get; set; }

        public override void OnRegister()
        {
            View.BtnBuy.onClick.AddListener(OnBuyTriggered);
            View.OnOfferSelect.AddListener(OnOfferSelected);

            View.ShownSignal.AddListener(OnViewShown);
            CacheControlSignal.AddListener(OnCacheControl);

            ClubResourcesChangedSignal.AddListener(OnClubResourcesChanged);

            if (View.IsShown)
            {
                OnViewShown();
            }
        }

        public override void OnRemove()
        {
            View.BtnBuy.onClick.RemoveListener(OnBuyTriggered);
            View.OnOfferSelect.RemoveListener(OnOfferSelected);

            View.ShownSignal.RemoveListener(OnViewShown);
            CacheControlSignal.RemoveListener(OnCacheControl);

            ClubResourcesChangedSignal.RemoveListener(OnClubResourcesChanged);
            
            ResponseSignal.RemoveListener(OnOffersReceived);
        }

        private void OnViewShown()
        {
            // The listener is removed again on the first response, so each request is handled
            // once.
            ResponseSignal.AddListener(OnOffersReceived);
            RequestSignal.Dispatch();
        }

        private void OnOffersReceived(System.Collections.Generic.List<UpgradeOfferEntity> upgradeOffers)
        {
            ResponseSignal.RemoveListener(OnOffersReceived);
            // The view also resets its own selection, buy button and price for the new list.
            _selectedOffer = null;
            View.SetOffers(upgradeOffers);
        }

        private void OnOfferSelected(UpgradeOfferEntity upgradeOffer)
        {
            _selectedOffer = upgradeOffer;

            // A discounted offer shows the discount price with the regular price alongside, and
            // the affordability check uses the discount price.
            if (upgradeOffer.IsDiscounted)
            {
                View.PriceLabel.SetPrice(Conversion.NumToString(upgradeOffer.DiscountPrice, 0), true, Conversion.NumToString(upgradeOffer.Price, 0));
                // Buy needs a purchasable offer with RemainingDays of at most 365 and enough
                // stars: a discount price of 800 with 900 stars passes, where the regular 1000
                // would not.
                View.BtnBuy.interactable = upgradeOffer.Purchasable && upgradeOffer.RemainingDays <= 365 
                    && DataStorage.Get<ClubResourcesEntity>().Stars >= upgradeOffer.DiscountPrice;
            }
            else 
            {
                View.PriceLabel.SetPrice(Conversion.NumToString(upgradeOffer.Price, 0), true);
                View.BtnBuy.interactable = upgradeOffer.Purchasable && upgradeOffer.RemainingDays <= 365 
                    && DataStorage.Get<ClubResourcesEntity>().Stars >= upgradeOffer.Price;
            }
        }

        private void OnBuyTriggered()
        {
            if (_selectedOffer == null)
            {
                return;
            }

            BookRequestSignal.Dispatch(_selectedOffer);
        }
        
        private void OnClubResourcesChanged(ClubResourcesEntity clubresources)
        {
            if (_selectedOffer == null)
            {
                return;
            }
            
            // Re-runs the selection so the buy button follows the new star balance.
            OnOfferSelected(_selectedOffer);
        }
        
        private void OnCacheControl(CacheControlEntity cacheControl)
        {
            // Only this context triggers a refresh; other cache-control notices are ignored.
            if (cacheControl.Context == "buildingUpgradeOffers") 
            {
                OnViewShown();
            }
        }

        public static ViewParams CreateViewParams(System.Type callingType)
        {
            return new ViewParams(callingType);
        }
    }
}
