/*
 * Shop screen view: it builds one carousel slide per offer from a prefab chosen by entity type,
 * shows a price label with a buy button, and toggles badges and shop buttons from model data. The
 * mediator drives it through SetOffers, ShowPrice, UpdateShopStates and UpdateShopAvailabilities,
 * and listens to the same slide-change event this view uses for its arrow buttons. Slides are kept
 * in _slides so the next SetOffers can remove and destroy them before building new ones.
 */
using System;
using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class ShopView : ScreenView
    {
        #region private vars

        #pragma warning disable 649
        
        [SerializeField]
        private Button _btnBoosterShop;
        
        [SerializeField]
        private Button _btnBuy;

        [SerializeField]
        private Button _btnPremiumShop;
        
        [SerializeField]
        private Button _btnSlideLeft;
        
        [SerializeField]
        private Button _btnSlideRight;
        
        [SerializeField]
        private Button _btnStarsShop;
        
        [SerializeField]
        private Button _btnUpgradesShop;

        [SerializeField]
        private Image _imgOfferActiveBooster;
        
        [SerializeField]
        private Image _imgOfferActivePremium;
        
        [SerializeField]
        private Image _imgOfferActiveStars;
        
        [SerializeField]
        private Image _imgOfferActiveUpgrades;

        [SerializeField]
        private SlideShow _itemsSlideShow;
        
        [SerializeField]
        private CanvasGroup _pnlPayment;
        
        [SerializeField]
        private GameObject _prefabBoosterpackOfferSlide;
        
        [SerializeField]
        private GameObject _prefabPremiumOfferSlide;
        
        [SerializeField]
        private GameObject _prefabSpecialOfferSlide;
        
        [SerializeField]
        private GameObject _prefabStarsOfferSlide;
        
        [SerializeField]
        private ShopPriceLabel _priceLabel;
        
        [SerializeField]
        private Text _txtNoOffers;
        
        #pragma warning restore 649
        
        /// <summary>
        /// Slides currently in the carousel, in the same order as the offers passed to SetOffers.
        /// </summary>
        private List<ShopOfferSlide> _slides;

        #endregion

        #region public vars

        public Button BtnBoosterShop
        {
            get { return _btnBoosterShop; }
        }

        public Button BtnBuy
        {
            get { return _btnBuy; }
        }
        
        public Button BtnPremiumShop
        {
            get { return _btnPremiumShop; }
        }

        public Button BtnStarsShop
        {
            get { return _btnStarsShop; }
        }
        
        public Button BtnUpgradesShop
        {
            get { return _btnUpgradesShop; }
        }
        
        public SlideShow ItemsSlideShow
        {
            get { return _itemsSlideShow; }
        }

        #endregion
        
        #region IWantToKnow
        
        [Inject]
        public ViewController ViewController { get; set; }

        #endregion

        #region unity lifecycle

        protected override void Awake()
        {
            base.Awake();

            // Created here rather than in the field declaration; the null check keeps an existing
            // list.
            if (_slides == null)
            {
                _slides = new List<ShopOfferSlide>();
            }
        }

        protected override void Start()
        {
            base.Start();
            
            _btnSlideLeft.onClick.AddListener(OnLeftClicked);
            _btnSlideRight.onClick.AddListener(OnRightClicked);
            
            _itemsSlideShow.OnSlideIndexChanged.AddListener(OnSlideChanged);
        }

        protected override void OnDestroy()
        {
            _btnSlideLeft.onClick.RemoveListener(OnLeftClicked);
            _btnSlideRight.onClick.RemoveListener(OnRightClicked);
            
            _itemsSlideShow.OnSlideIndexChanged.RemoveListener(OnSlideChanged);

            base.OnDestroy();
        }

        #endregion

        #region public methods

        /// <summary>
        /// Premium is a flag, while the other badges show when their data is present; upgrades also
        /// need at least one entry.
        /// </summary>
        public void UpdateShopStates(ShopOfferStatesEntity shopOfferStatesEntity)
        {
            _imgOfferActiveBooster.enabled = shopOfferStatesEntity.Booster != null;
            _imgOfferActivePremium.enabled = shopOfferStatesEntity.Premium;
            _imgOfferActiveStars.enabled = shopOfferStatesEntity.Stars != null;
            _imgOfferActiveUpgrades.enabled = shopOfferStatesEntity.Upgrades != null && shopOfferStatesEntity.Upgrades.Length > 0;
        }

        /// <summary>
        /// Rebuilds the carousel from scratch. An empty list shows the no-offers text, hides the
        /// payment panel and both arrows, and adds no slides.
        /// </summary>
        public void SetOffers(List<Entity> shopOffers)
        {
            ClearSlideshow();

            if (shopOffers.Count <= 0)
            {
                _txtNoOffers.enabled = true;
                _pnlPayment.alpha = 0f;
                _pnlPayment.interactable = _pnlPayment.blocksRaycasts = false;

                _btnSlideLeft.gameObject.SetActive(false);
                _btnSlideRight.gameObject.SetActive(false);
                return;
            }
            
            _txtNoOffers.enabled = false;
            _pnlPayment.alpha = 1f;
            _pnlPayment.interactable = _pnlPayment.blocksRaycasts = true;

            for (int i = 0; i < shopOffers.Count; i++)
            {
                Entity offer = shopOffers[i];
                ShopOfferSlide offerSlide;
                // Any type without its own case, such as global, card or user offers, uses the
                // special offer prefab.
                switch (offer.Type)
                {
                    case "boosterpack_offers":
                        offerSlide = Instantiate(_prefabBoosterpackOfferSlide).GetComponent<BoosterPackOfferSlide>();
                        break;
                    case "v_shop_premium_offer":
                        offerSlide = Instantiate(_prefabPremiumOfferSlide).GetComponent<PremiumOfferSlide>();
                        break;
                    case "shop_product":
                        offerSlide = Instantiate(_prefabStarsOfferSlide).GetComponent<StarsOfferSlide>();
                        break;
                    default:
                        offerSlide = Instantiate(_prefabSpecialOfferSlide).GetComponent<SpecialOfferSlide>();
                        break;
                }
                
                // The slide is added to the view context before SetData, so it is registered
                // before it fills itself from the offer.
                ViewController.AddToContext(offerSlide);
                offerSlide.SetData(offer);

                // The second argument is true only for the final slide of the batch.
                ItemsSlideShow.AddSlide(offerSlide.RectTransform, i == shopOffers.Count - 1);
                _slides.Add(offerSlide);
            }

            ItemsSlideShow.SelectSlideAt(0, true, true);
        }

        /// <summary>
        /// The buy button's interactable state always follows canAfford, which also restores it
        /// after a purchase press disabled it.
        /// </summary>
        public void ShowPrice(string priceString, bool canAfford, bool showCurrencyIcon = true, string oldPrice = null)
        {
            _priceLabel.SetPrice(priceString, showCurrencyIcon, oldPrice);
            _btnBuy.interactable = canAfford;
        }

        #endregion
        
        #region private methods

        private void ClearSlideshow()
        {
            for (int i = 0; i < _slides.Count; i++)
            {
                ShopOfferSlide slide = _slides[i];
                // As when adding, only the last removal passes true.
                ItemsSlideShow.RemoveSlide(slide.RectTransform, i == _slides.Count - 1);
                Destroy(slide.gameObject);
            }
            
            _slides.Clear();
        }

        private void OnLeftClicked()
        {
            _itemsSlideShow.SelectSlideAt(_itemsSlideShow.SelectedIndex - 1, true, true);
        }

        private void OnRightClicked()
        {
            _itemsSlideShow.SelectSlideAt(_itemsSlideShow.SelectedIndex + 1, true, true);
        }

        /// <summary>
        /// Shows each arrow only when a slide exists in that direction; with 3 slides, index 0
        /// hides the left arrow and index 2 hides the right one.
        /// </summary>
        private void OnSlideChanged(int newIndex, int oldIndex)
        {
            _btnSlideLeft.gameObject.SetActive(newIndex > 0);
            _btnSlideRight.gameObject.SetActive(newIndex < _slides.Count - 1);
        }

        /// <summary>
        /// Each shop button can be pressed only when its shop is enabled in the game config.
        /// </summary>
        public void UpdateShopAvailabilities(ConfigGameEntity dataConfigGame)
        {
            _btnBoosterShop.interactable = dataConfigGame.ShopBoosterEnabled;
            _btnPremiumShop.interactable = dataConfigGame.ShopPremiumEnabled;
            _btnStarsShop.interactable = dataConfigGame.ShopStarsEnabled;
            _btnUpgradesShop.interactable = dataConfigGame.ShopUpgradesEnabled;
        }

        #endregion
    }
}
