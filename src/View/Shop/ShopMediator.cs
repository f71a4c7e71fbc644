/*
 * Drives the shop screen's offer carousel: when the view is shown it requests special offers and
 * stars offers, each only if the game config enables it, and gathers both replies into one list.
 * Each reply handler unsubscribes itself and sets its received flag, and the list goes to the view
 * only once both flags are true, so slide order follows the order the replies arrive in. The
 * selected slide's entity type sets the price text and whether buying is allowed, rechecked when
 * stars, a single offer or the offer states change. Buying dispatches a booking signal per type;
 * four buttons switch to the other shop screens.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.mediation.impl;
using UnityEngine;

namespace ELVABEX.MVCS.View.Shop
{
    [Mediates(typeof(ShopView))]
    public class ShopMediator : Mediator
    {
        #region private vars

        /// <summary>
        /// True once special offers have arrived, or from the start of a load when they are
        /// disabled in config, so the other reply need not wait for them.
        /// </summary>
        private bool _receivedSpecialOffers;
        /// <summary>
        /// Same rule as _receivedSpecialOffers, for the stars offers.
        /// </summary>
        private bool _receivedStarsOffers;
        /// <summary>
        /// Entities backing the carousel, in slide order; indexes from ItemsSlideShow are used
        /// directly against this list.
        /// </summary>
        private List<Entity> _shopOffers;

        #endregion

        #region IWantToKnow

        [Inject]
        public BookBoosterPackOfferRequestSignal BookBoosterPackOfferRequestSignal { get; set; }

        [Inject]
        public BookGlobalOfferRequestSignal BookGlobalOfferRequestSignal { get; set; }

        [Inject]
        public BookStarsOfferRequestSignal BookStarsOfferRequestSignal { get; set; }

        [Inject]
        public BookUserOfferRequestSignal BookUserOfferRequestSignal { get; set; }

        [Inject]
        public ChangeViewSignal ChangeViewSignal { get; set; }

        [Inject]
        public ClubResourcesChangedSignal ClubResourcesChangedSignal { get; set; }

        [Inject]
        public ConfigGameChangedSignal ConfigGameChangedSignal { get; set; }

        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        [Inject]
        public ShopOfferChangedSignal ShopOfferChangedSignal { get; set; }

        [Inject]
        public ShopOffersRequestSignal ShopOffersRequestSignal { get; set; }

        [Inject]
        public ShopOffersResponseSignal ShopOffersResponseSignal { get; set; }

        [Inject]
        public ShopOfferStatesChangedSignal ShopOfferStatesChangedSignal { get; set; }

        [Inject]
        public StarsOffersRequestSignal StarsOffersRequestSignal { get; set; }

        [Inject]
        public StarsOffersResponseSignal StarsOffersResponseSignal { get; set; }
        
        [Inject]
        public GameTime Time { get; set; }
        
        [Inject]
        public ShopView View { get; set; }

        #endregion

        #region Mediator lifecycle

        /// <summary>
        /// Wires the view, buttons and model signals, then pushes the stored config and offer
        /// states into the view so it is correct before any change signal fires.
        /// </summary>
        public override void OnRegister()
        {
            _shopOffers = new List<Entity>();

            View.ShownSignal.AddListener(OnViewShown);
            View.BtnBoosterShop.onClick.AddListener(OpenBoosterShop);
            View.BtnPremiumShop.onClick.AddListener(OpenPremiumShop);
            View.BtnStarsShop.onClick.AddListener(OpenStarsShop);
            View.BtnUpgradesShop.onClick.AddListener(OpenUpgradesShop);
            View.BtnBuy.onClick.AddListener(OnBuyTriggered);
            
            View.ItemsSlideShow.OnSlideIndexChanged.AddListener(OnSlideChanged);
            
            ClubResourcesChangedSignal.AddListener(OnClubResourcesChanged);
            ConfigGameChangedSignal.AddListener(OnConfigGameChanged);
            ShopOfferChangedSignal.AddListener(OnShopOfferChanged);
            ShopOfferStatesChangedSignal.AddListener(OnShopOfferStatesChanged);

            OnConfigGameChanged(DataStorage.Get<ConfigGameEntity>());
            OnShopOfferStatesChanged(DataStorage.Get<ShopOfferStatesEntity>());
            
            // ShownSignal only reports later showings, so a view that is already visible is loaded
            // here.
            if (View.IsShown)
            {
                OnViewShown();
            }
        }

        /// <summary>
        /// The two response listeners are removed too, since a request sent in OnViewShown may
        /// still be waiting for its reply when the mediator goes away.
        /// </summary>
        public override void OnRemove()
        {
            View.ShownSignal.RemoveListener(OnViewShown);
            View.BtnBoosterShop.onClick.RemoveListener(OpenBoosterShop);
            View.BtnPremiumShop.onClick.RemoveListener(OpenPremiumShop);
            View.BtnStarsShop.onClick.RemoveListener(OpenStarsShop);
            View.BtnUpgradesShop.onClick.RemoveListener(OpenUpgradesShop);
            View.BtnBuy.onClick.RemoveListener(OnBuyTriggered);
            
            View.ItemsSlideShow.OnSlideIndexChanged.RemoveListener(OnSlideChanged);
            
            ClubResourcesChangedSignal.RemoveListener(OnClubResourcesChanged);
            ConfigGameChangedSignal.RemoveListener(OnConfigGameChanged);
            ShopOfferChangedSignal.RemoveListener(OnShopOfferChanged);
            ShopOffersResponseSignal.RemoveListener(OnShopOffersReceived);
            ShopOfferStatesChangedSignal.RemoveListener(OnShopOfferStatesChanged);
            StarsOffersResponseSignal.RemoveListener(OnStarsOffersReceived);
        }

        /// <summary>
        /// Starts a fresh load: the list is emptied and each flag is preset to true for an offer
        /// kind the config turns off. For example, with ShopOfferEnabled false and ShopStarsEnabled
        /// true, only the stars request goes out and its reply alone triggers SetOffers.
        /// </summary>
        private void OnViewShown()
        {
            _shopOffers.Clear();
            
            ConfigGameEntity configGameEntity = DataStorage.Get<ConfigGameEntity>();
            _receivedSpecialOffers = !configGameEntity.ShopOfferEnabled;
            if (configGameEntity.ShopOfferEnabled)
            {
                ShopOffersResponseSignal.AddListener(OnShopOffersReceived);
                ShopOffersRequestSignal.Dispatch();
            }
            _receivedStarsOffers = !configGameEntity.ShopStarsEnabled;
            if (configGameEntity.ShopStarsEnabled)
            {
                StarsOffersResponseSignal.AddListener(OnStarsOffersReceived);
                StarsOffersRequestSignal.Dispatch();
            }
        }

        /// <summary>
        /// Appends every special offer at the end of the list, so they come after any stars offer
        /// that arrived first.
        /// </summary>
        private void OnShopOffersReceived(List<Entity> shopOffers)
        {
            // Listening only for one reply means responses sent outside a load started by
            // OnViewShown are ignored.
            ShopOffersResponseSignal.RemoveListener(OnShopOffersReceived);
            
            if (shopOffers.Count > 0)
            {
                _shopOffers.AddRange(shopOffers);
            }

            _receivedSpecialOffers = true;

            // Whichever reply arrives second passes this check and fills the carousel.
            if (_receivedSpecialOffers && _receivedStarsOffers)
            {
                View.SetOffers(_shopOffers);
            }
        }

        /// <summary>
        /// Adds at most one stars offer to the carousel, so the list grows by one at most however
        /// many products come back.
        /// </summary>
        private void OnStarsOffersReceived(List<SaiShopProductEntity> starsOffers)
        {
            StarsOffersResponseSignal.RemoveListener(OnStarsOffersReceived);
            
            if (starsOffers.Count > 0)
            {
                // Picks the last promo or user offer; with none, the last product is used. For
                // example, with products [A, B(promo), C], B is shown; with [A, C], C is shown.
                var promoOffer = starsOffers.FindLast(offer => offer.IsPromo || offer.IsUserOffer);
                _shopOffers.Add(promoOffer ?? starsOffers[starsOffers.Count - 1]);
            }

            _receivedStarsOffers = true;

            if (_receivedSpecialOffers && _receivedStarsOffers)
            {
                View.SetOffers(_shopOffers);
            }
        }

        /// <summary>
        /// Updates the price label and buy button for the slide at newIndex; oldIndex is not used,
        /// so other handlers pass 0 just to refresh the current slide.
        /// </summary>
        private void OnSlideChanged(int newIndex, int oldIndex)
        {
            if (_shopOffers.Count == 0)
            {
                return;
            }
            
            // Clamps the index into range, so for 3 offers an index of 5 reads offer 2 rather than
            // throwing.
            Entity slide = _shopOffers[Mathf.Clamp(newIndex, 0, _shopOffers.Count - 1)];

            switch (slide.Type)
            {
                case "boosterpack_offers":
                    BoosterpackOfferEntity boosterOffer = (BoosterpackOfferEntity) slide;
                    View.ShowPrice(
                        Conversion.NumToString(boosterOffer.Price, decimals: 0),
                        DataStorage.Get<ClubResourcesEntity>().Stars >= boosterOffer.Price
                    );
                    break;
                case "card_offer":
                    CardOfferEntity cardOffer = (CardOfferEntity) slide;
                    View.ShowPrice(
                        Conversion.NumToString(cardOffer.Price, decimals: 0),
                        DataStorage.Get<ClubResourcesEntity>().Stars >= cardOffer.Price
                    );
                    break;
                case "global_shop_offer":
                    GlobalOfferEntity globalOffer = (GlobalOfferEntity) slide;
                    // Seconds left until expiry by game time; zero or below means the offer can no
                    // longer be bought.
                    var seconds = (int) GameConversion.UnixTimestampToDateTime(globalOffer.ExpiredStamp).Subtract(Time.GetTime()).TotalSeconds;
                    // A MaxBuy of zero or less means no purchase limit; otherwise, for example,
                    // MaxBuy 3 with Bought 3 disables buying.
                    View.ShowPrice(
                        Conversion.NumToString(globalOffer.Price, decimals: 0),
                        DataStorage.Get<ClubResourcesEntity>().Stars >= globalOffer.Price &&
                        (globalOffer.MaxBuy <= 0 || globalOffer.Bought < globalOffer.MaxBuy) &&
                        seconds > 0
                    );
                    break;
                // Stars products show a ready-made localized price, always allow buying and hide
                // the currency icon; the old price appears struck through only for user offers
                // whose offer type is "price".
                case "shop_product":
                    SaiShopProductEntity starsOffer = (SaiShopProductEntity) slide;
                    View.ShowPrice(
                        starsOffer.LocalizedPrice,
                        true,
                        false,
                        starsOffer.IsUserOffer && starsOffer.UserOfferType == "price" ? starsOffer.OldLocalizedPrice : null
                    );
                    break;
                case "v_user_offer":
                    UserOfferEntity offer = (UserOfferEntity) slide;
                    // The stars price is read from the "stars" key of the price map; a missing key
                    // throws here.
                    int priceStars = Convert.ToInt32(offer.Price["stars"]);
                    View.ShowPrice(
                        Conversion.NumToString(priceStars, decimals: 0),
                        DataStorage.Get<ClubResourcesEntity>().Stars >= priceStars &&
                        !offer.SoldOut && (offer.RemainingTime == null || Convert.ToInt32(offer.RemainingTime) > 0)
                    );
                    break;
            }
        }

        /// <summary>
        /// Ignores presses with no selection or an index past the list, which can happen while the
        /// carousel and list are out of step.
        /// </summary>
        private void OnBuyTriggered()
        {
            if (View.ItemsSlideShow.SelectedIndex == -1 || View.ItemsSlideShow.SelectedIndex >= _shopOffers.Count)
            {
                return;
            }
            // The button stays disabled until a later ShowPrice sets it from the affordability
            // check again.
            View.BtnBuy.interactable = false;
            
            Entity slide = _shopOffers[View.ItemsSlideShow.SelectedIndex];

            // Card offers have no case here, so buying them does nothing except disable the button.
            switch (slide.Type)
            {
                case "boosterpack_offers":
                    BoosterpackOfferEntity boosterOffer = (BoosterpackOfferEntity) slide;
                    BookBoosterPackOfferRequestSignal.Dispatch(boosterOffer);
                    break;
                case "global_shop_offer":
                    GlobalOfferEntity globalOffer = (GlobalOfferEntity) slide;
                    BookGlobalOfferRequestSignal.Dispatch(globalOffer);
                    break;
                case "shop_product":
                    SaiShopProductEntity starsOffer = (SaiShopProductEntity) slide;
                    BookStarsOfferRequestSignal.Dispatch(starsOffer);
                    break;
                case "v_user_offer":
                    UserOfferEntity userOffer = (UserOfferEntity) slide;
                    BookUserOfferRequestSignal.Dispatch(userOffer);
                    break;
            }
        }

        /// <summary>
        /// Rechecks affordability of the selected slide after the star balance changes.
        /// </summary>
        private void OnClubResourcesChanged(ClubResourcesEntity clubresources)
        {
            if (View.ItemsSlideShow.SelectedIndex == -1)
            {
                return;
            }
            OnSlideChanged(View.ItemsSlideShow.SelectedIndex, 0);
        }

        private void OnConfigGameChanged(ConfigGameEntity dataConfigGame)
        {
            View.UpdateShopAvailabilities(dataConfigGame);
        }

        /// <summary>
        /// Swaps in the updated entity for the first offer with the same Id, leaving the list
        /// unchanged if none matches, then refreshes the price and buy state of the selected slide;
        /// the slide visuals are not rebuilt here.
        /// </summary>
        private void OnShopOfferChanged(Entity shopOffer)
        {
            for (int i = 0; i < _shopOffers.Count; i++)
            {
                Entity offer = _shopOffers[i];
                if (offer.Id == shopOffer.Id)
                {
                    _shopOffers[i] = shopOffer;
                    break;
                }
            }

            if (View.ItemsSlideShow.SelectedIndex == -1)
            {
                return;
            }
            OnSlideChanged(View.ItemsSlideShow.SelectedIndex, 0);
        }

        /// <summary>
        /// Updates the shop badges and, if the screen is visible, reloads every offer, since states
        /// changing may change which offers exist.
        /// </summary>
        private void OnShopOfferStatesChanged(ShopOfferStatesEntity shopStates)
        {
            View.UpdateShopStates(shopStates);
            if (View.IsShown)
            {
                OnViewShown();
            }
        }
        
        private void OpenBoosterShop()
        {
            // Passes this mediator's type to the target screen's parameters.
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(BoosterPacksShopView), BoosterPacksShopMediator.CreateViewParams(GetType())));
        }

        private void OpenPremiumShop()
        {
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(PremiumShopView), PremiumShopMediator.CreateViewParams(GetType())));
        }
        
        private void OpenStarsShop()
        {
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(StarsShopView), StarsShopMediator.CreateViewParams(GetType())));
        }
        
        private void OpenUpgradesShop()
        {
            ChangeViewSignal.Dispatch(new ChangeViewVo(typeof(UpgradesShopView), UpgradesShopMediator.CreateViewParams(GetType())));
        }

        /// <summary>
        /// Builds the parameters other screens use to open this shop, recording the type that asked
        /// for it.
        /// </summary>
        public static ViewParams CreateViewParams(Type callingType)
        {
            return new ViewParams(callingType);
        }

        #endregion
    }
}
