/*
 * Renders one stars product slide: a thumbnail chosen from the package id, the title, the star
 * amount (with the old amount when discounted), a promo banner and a countdown. SetData stores the
 * product. UpdateTimer restarts the countdown from the product's absolute expiry, both there and
 * when the app resumes for promo products.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class StarsOfferSlide : ShopOfferSlide
    {
        [SerializeField]
        private CountdownWidget _countdownWidget;

        [SerializeField]
        private Image _imgStarsPack;

        [SerializeField]
        private CanvasGroup _pnlRemainingTime;

        private SaiShopProductEntity _shopProduct;

        [SerializeField]
        private ShopPriceLabel _starsAmount;

        #region Injections

        [Inject]
        public ApplicationPauseStateChanged ApplicationPauseStateChanged { get; set; }
        [Inject]
        public GameConversion Conversion { get; set; }
        [Inject]
        public GameTime Time { get; set; }

        #endregion

        protected override void Start()
        {
            base.Start();
            _countdownWidget.OnComplete.AddListener(OnTimerEnded);
            ApplicationPauseStateChanged.AddListener(OnApplicationStateChanged);
        }

        protected override void OnDestroy()
        {
            _countdownWidget.OnComplete.RemoveListener(OnTimerEnded);
            ApplicationPauseStateChanged.RemoveListener(OnApplicationStateChanged);
            base.OnDestroy();
        }

        public override void SetData(Entity offer)
        {
            _shopProduct = (SaiShopProductEntity)offer;

            // User offers take the key from RefPackageId and others from PackageId. In both cases
            // the last underscore-separated segment picks the thumbnail sprite.
            string[] packageParts = _shopProduct.IsUserOffer ? _shopProduct.RefPackageId.Split('_') : _shopProduct.PackageId.Split('_');
            string packageKey = packageParts.Length > 0 ? packageParts[packageParts.Length - 1] : "---";
            _imgStarsPack.sprite = AssetManager.GetSprite("star_package_" + packageKey + "_thumb");
            _imgStarsPack.SetNativeSize();

            SetTitle(_shopProduct.Text);

            // An old amount counts as a discount only when it is positive and differs from Credit.
            // It is passed to the label only in that case.
            bool discount = _shopProduct.CreditOld > 0 && _shopProduct.CreditOld != _shopProduct.Credit;
            _starsAmount.SetPrice(Conversion.NumToString(_shopProduct.Credit, 0), true, discount ? Conversion.NumToString(_shopProduct.CreditOld, 0) : null);

            UpdateTimer();

            if (_shopProduct.IsPromo) // Starspromo
            {
                // Promo is checked before user offer. The percentage is (Credit - CreditOld) /
                // CreditOld * 100, rounded: Credit 1200 and CreditOld 1000 give "+20%". A
                // non-positive CreditOld shows "+%".
                ShowPromoBanner(true, _shopProduct.CreditOld <= 0 ? "+%" : "+" + Mathf.RoundToInt((float)(_shopProduct.Credit - _shopProduct.CreditOld) / (float)_shopProduct.CreditOld * 100) + "%");
            }
            else if (_shopProduct.IsUserOffer)
            {
                // PriceReductionPercentage is rounded, so 33.4 shows "-33%". Zero or less shows
                // "-%".
                ShowPromoBanner(true, _shopProduct.PriceReductionPercentage <= 0 ? "-%" : "-" + Mathf.RoundToInt(_shopProduct.PriceReductionPercentage) + "%");
            }
            else
            {
                ShowPromoBanner(false);
            }
        }

        private void UpdateTimer()
        {
            // The time panel is visible only for promo or user offers. Other products start the
            // timer at 0 with the panel hidden.
            _pnlRemainingTime.alpha = _shopProduct.IsPromo || _shopProduct.IsUserOffer ? 1 : 0;

            if (_shopProduct.IsPromo)
            {
                _countdownWidget.StartTimer((int)_shopProduct.ValidTo.Subtract(Time.GetTime(false)).TotalSeconds);
            }
            else if (_shopProduct.IsUserOffer)
            {
                _countdownWidget.StartTimer((int)_shopProduct.UserOfferExpireDateTime.Subtract(Time.GetTime(false)).TotalSeconds);
            }
            else
            {
                _countdownWidget.StartTimer(0);
            }
        }

        /// <summary>
        /// Subscribed to the countdown's completion in Start and removed in OnDestroy. It takes no
        /// action.
        /// </summary>
        private void OnTimerEnded()
        {
        }

        private void OnApplicationStateChanged(bool paused)
        {
            // Only promo products are restarted on resume. A null product means SetData has not
            // run yet.
            if (!paused && _shopProduct != null && _shopProduct.IsPromo)
            {
                UpdateTimer();
            }
        }
    }
}
