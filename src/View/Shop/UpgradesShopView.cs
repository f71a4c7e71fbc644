/*
 * Lists upgrade offers as a reused pool of slides. SetOffers clears the selection and reuses
 * existing slides by position. It creates and registers extra slides, or destroys spare ones, so
 * the pool matches the list, then scrolls toward the first discounted offer when the list sits at
 * the top. A slide click updates the selected slide and raises OnOfferSelect for the mediator.
 */
using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class UpgradesShopView : ScreenView
    {
        [SerializeField] private Button _btnBuy;
        [SerializeField] private GameObject _prefabPremiumSlide;
        [SerializeField] private ShopPriceLabel _priceLabel;
        private List<UpgradeOfferSlide> _slides;
        [SerializeField] private ExtendedScrollRect _upgradesList;
        private UpgradeOfferSlide _selectedSlide;

        public Signal<UpgradeOfferEntity> OnOfferSelect = new Signal<UpgradeOfferEntity>();

        public Button BtnBuy
        {
            get
            {
                return _btnBuy;
            }
        }

        public ShopPriceLabel PriceLabel
        {
            get
            {
                return _priceLabel;
            }
        }

        [Inject]
        public ViewController ViewController { get; set; }

        protected override void Awake()
        {
            base.Awake();

            // Creates the pool once; SetOffers and OnDestroy both rely on it being non-null.
            if (_slides == null)
            {
                _slides = new List<UpgradeOfferSlide>();
            }
        }

        protected override void OnDestroy()
        {
            foreach (var upgradeOfferSlide in _slides)
            {
                upgradeOfferSlide.OnClick.RemoveListener(OnOfferClicked);
            }

            base.OnDestroy();
        }

        public void SetOffers(List<UpgradeOfferEntity> upgradeOffers)
        {
            // Buy stays disabled and the price shows "-" until an offer is selected.
            _btnBuy.interactable = false;
            _priceLabel.SetPrice("-");

            if (_selectedSlide != null)
            {
                _selectedSlide.SetSelected(false);
                _selectedSlide = null;
            }

            for (int i = 0; i < upgradeOffers.Count; i++)
            {
                var upgradeOffer = upgradeOffers[i];
                UpgradeOfferSlide tmpSlide;

                if (i < _slides.Count)
                {
                    tmpSlide = _slides[i];
                }
                
                else 
                {
                    // add slide
                    tmpSlide = Instantiate(_prefabPremiumSlide).GetComponent<UpgradeOfferSlide>();
                    // Each new slide joins the injection context, is parented into the scroll
                    // content without keeping its world position, and is hooked for clicks.
                    ViewController.AddToContext(tmpSlide);
                    tmpSlide.RectTransform.SetParent(_upgradesList.content, false);
                    tmpSlide.OnClick.AddListener(OnOfferClicked);
                    _slides.Add(tmpSlide);
                }

                tmpSlide.SetData(upgradeOffer);
            }

            if (upgradeOffers.Count < _slides.Count) 
            {
                // Walks from the end so each removal leaves the indices still to visit unchanged;
                // with 5 slides and 3 offers it removes index 4, then 3.
                for (var j = _slides.Count - 1; j >= upgradeOffers.Count; j--)
                {
                    // remove spare slides
                    var upgradeOfferSlide = _slides[j];
                    _slides.Remove(upgradeOfferSlide);
                    upgradeOfferSlide.OnClick.RemoveListener(OnOfferClicked);
                    ViewController.RemoveFromContext(upgradeOfferSlide);
                    Destroy(upgradeOfferSlide.gameObject);
                }
            }

            var index = upgradeOffers.FindIndex(offer => offer.IsDiscounted);
            // Adjusts only while the list is at the top (position 1), so a position the user has
            // scrolled to is kept.
            if (index > -1 && _upgradesList.verticalNormalizedPosition >= 1) 
            {
                // because content has not been moved to the end of canvas ... have to update manually
                Canvas.ForceUpdateCanvases();
                // After trimming, the slide count equals the offer count. With 5 slides, a
                // discount at index 3 gives 2/4 = 0.5, while index 0 gives 1.25, which is clamped
                // to 1.
                _upgradesList.verticalNormalizedPosition = Mathf.Clamp((_slides.Count - index)/(_slides.Count - 1f), 0, 1);
            }
        }

        private void OnOfferClicked(UpgradeOfferSlide offerSlide)
        {
            // The previous slide is deselected only when a different slide is clicked.
            if (_selectedSlide != null && offerSlide != _selectedSlide)
            {
                _selectedSlide.SetSelected(false);
            }

            _selectedSlide = offerSlide;

            OnOfferSelect.Dispatch(offerSlide.UpgradeOffer);
        }
    }
}
