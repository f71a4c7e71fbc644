/*
 * Screen with a slide show of StarsOfferSlide instances, a price label and a buy button. SetOffers
 * reuses existing slides by index and instantiates extra ones from the prefab, registering each
 * with the context. It then selects the start slide and finally removes surplus slides from the
 * end. ShowPrice updates the label and whether buying is enabled.
 */
using DG.Tweening;
using ELVABEX.Components;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class StarsShopView : ScreenView
    {
        [SerializeField]
        private Button _btnBuy;

        [SerializeField]
        private SlideShow _itemsSlideShow;

        [SerializeField]
        private GameObject _prefabStarsSlide;

        [SerializeField]
        private ShopPriceLabel _priceLabel;

        /// <summary>
        /// Slides kept index-aligned with the offers last passed to SetOffers. Created in Awake if
        /// still null.
        /// </summary>
        private List<StarsOfferSlide> _slides;

        public Button BtnBuy
        {
            get
            {
                return _btnBuy;
            }
        }

        public SlideShow ItemsSlideShow
        {
            get
            {
                return _itemsSlideShow;
            }
        }

        [Inject]
        public ViewController ViewController { get; set; }

        protected override void Awake()
        {
            base.Awake();
            if (_slides == null)
            {
                _slides = new List<StarsOfferSlide>();
            }
        }

        public void SetOffers(List<SaiShopProductEntity> offers)
        {
            int startIndex = 0;
            for (int i = 0; i < offers.Count; i++)
            {
                SaiShopProductEntity offer = offers[i];
                StarsOfferSlide slide;
                if (i < _slides.Count)
                {
                    slide = _slides[i];
                }
                else
                {
                    slide = Instantiate(_prefabStarsSlide).GetComponent<StarsOfferSlide>();
                    // AddToContext registers the instantiated slide with the context. AddSlide
                    // gets true only for the last offer of the list.
                    ViewController.AddToContext(slide);
                    ItemsSlideShow.AddSlide(slide.RectTransform, i == offers.Count - 1);
                    _slides.Add(slide);
                }
                slide.SetData(offer);
                // The start slide is the last offer that is a promo, or a user offer not at index
                // 0. [normal, user, promo] gives 2, and a list with neither gives 0.
                if ((i > 0 && offer.IsUserOffer) || offer.IsPromo)
                {
                    startIndex = i;
                }
            }

            // Selection happens before removals, but startIndex is always below offers.Count, so
            // it points at a slide that is kept.
            ItemsSlideShow.SelectSlideAt(startIndex, false, true);

            // remove superfluous slides
            if (offers.Count < _slides.Count)
            {
                // Removes from the end backwards. The flag becomes true only on the last removal,
                // when the count has dropped to offers.Count. Each slide leaves the context before
                // its GameObject is destroyed.
                for (int i = _slides.Count - 1; i >= offers.Count; i--)
                {
                    StarsOfferSlide slide = _slides[i];
                    _slides.Remove(slide);
                    ItemsSlideShow.RemoveSlide(slide.RectTransform, _slides.Count == offers.Count); // relayout at last removed slide
                    ViewController.RemoveFromContext(slide);
                    Destroy(slide.gameObject);
                }
            }
        }

        public void ShowPrice(string priceString, bool canAfford, string discountedPrice = null)
        {
            // Unlike StarsOfferSlide, which passes true, this label gets false as its second
            // argument.
            _priceLabel.SetPrice(priceString, false, discountedPrice);
            _btnBuy.interactable = canAfford;
        }
    }
}
