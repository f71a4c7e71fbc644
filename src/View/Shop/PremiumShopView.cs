/*
 * Premium shop screen that lists offers as slides, shows the account's premium state, and displays
 * the selected offer's price and buy button state. SetOffers reuses, creates or destroys slides so
 * their count matches the offer list. The mediator supplies the premium state and price through
 * SetPremiumState and ShowPrice.
 */
using System.Collections.Generic;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop {
    public class PremiumShopView : ScreenView {
        [SerializeField]
        private Button _btnBuy;
        [SerializeField]
        private Image _imgCurrencyIcon;
        [SerializeField]
        private SlideShow _itemsSlideShow;
        [SerializeField]
        private GameObject _prefabPremiumSlide;
        private List<PremiumOfferSlide> _slides;

        [SerializeField]
        private Text _txtStarsPrice;

        [SerializeField]
        private Text _txtPremiumState;

        public PremiumShopView() {}

        public Button BtnBuy {
            get { return _btnBuy; }
        }

        public SlideShow ItemsSlideShow {
            get { return _itemsSlideShow; }
        }

        [Inject]
        public GameLoca Loca {
            get;
            set;
        }

        [Inject]
        public ViewController ViewController {
            get;
            set;
        }

        protected override void Awake() {
            base.Awake();
            if (_slides == null) {
                _slides = new List<PremiumOfferSlide>();
            }
        }

        /// <summary>
        /// Active premium takes precedence; zero days counts as not active. Otherwise, wasPremium
        /// picks the expired text over the never-premium text.
        /// </summary>
        public void SetPremiumState(int remainingDays, bool wasPremium) {
            if (remainingDays > 0) {
                _txtPremiumState.text = Loca.GetText("label_premium_activecounter", new Dictionary<string, object> {{"counter", remainingDays}});
            } else if (wasPremium) {
                _txtPremiumState.text = Loca.GetText("label_expired");
            } else {
                _txtPremiumState.text = Loca.GetText("label_premium_no");
            }
        }

        /// <summary>
        /// Slides are kept one per offer in list order. The start slide is the last offer of type
        /// offer after position 0, or else the first slide.
        /// </summary>
        public void SetOffers(List<PremiumOfferEntity> premiumOffers) {
            int indexToSelect = 0;
            for (int i = 0; i < premiumOffers.Count; i++) {
                PremiumOfferEntity offer = premiumOffers[i];
                PremiumOfferSlide slide;
                if (i < _slides.Count) {
                    slide = _slides[i];
                } else {
                    slide = Instantiate(_prefabPremiumSlide).GetComponent<PremiumOfferSlide>();
                    ViewController.AddToContext(slide);
                    ItemsSlideShow.AddSlide(slide.RectTransform, i == premiumOffers.Count - 1);
                    _slides.Add(slide);
                }
                slide.SetData(offer);
                // Example: with offers of type offer at positions 1 and 3, index 3 is selected; an
                // offer of that type at position 0 is ignored.
                if (i > 0 && offer.OfferType == "offer") {
                    indexToSelect = i;
                }
            }
            ItemsSlideShow.SelectSlideAt(indexToSelect, false, true);
            // Surplus slides are removed from the end backwards, so removal never shifts the
            // indexes still to visit. With 5 slides and 3 offers, slides 4 and 3 go.
            if (premiumOffers.Count < _slides.Count) {
                for (int i = _slides.Count - 1; i >= premiumOffers.Count; i--) {
                    PremiumOfferSlide slide = _slides[i];
                    _slides.Remove(slide);
                    // The second argument becomes true only on the last removal, when the slide
                    // count matches the offers.
                    ItemsSlideShow.RemoveSlide(slide.RectTransform, _slides.Count == premiumOffers.Count);
                    ViewController.RemoveFromContext(slide);
                    Destroy(slide.gameObject);
                }
            }
        }

        /// <summary>
        /// The currency icon shows only for star prices, and the buy button can be clicked only
        /// when canAfford is true.
        /// </summary>
        public void ShowPrice(string priceString, bool isPaidInStars, bool canAfford) {
            _imgCurrencyIcon.enabled = isPaidInStars;
            _txtStarsPrice.text = priceString;
            _btnBuy.interactable = canAfford;
        }
    }
}
