/*
 * Slide for a building upgrade offer. It shows the building sprite, the price (the discount price
 * in red when discounted), a title and short info from localization keys derived from the offer,
 * the contract duration and a status badge. Pressing and releasing animate the info text's parent
 * with DOTween. A click marks the slide selected and dispatches OnClick with the slide itself.
 * SetSelected is public so selection can also be cleared from outside.
 */
using DG.Tweening;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class UpgradeOfferSlide : ShopOfferSlide, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
    {
        [SerializeField]
        private Image _imgBuilding;

        [SerializeField]
        private Image _imgSelected;

        [SerializeField]
        private Image _imgStatusBg;

        [SerializeField]
        private Image _imgStatusIcon;

        [SerializeField]
        private CanvasGroup _pnlStatus;

        [SerializeField]
        private Text _txtContractDuration;

        [SerializeField]
        private Text _txtInfo;

        [SerializeField]
        private Text _txtPrice;

        [SerializeField]
        private Text _txtStatus;

        private UpgradeOfferEntity _upgradeOffer;

        /// <summary>
        /// Dispatched with this slide on every click, after the slide has marked itself selected.
        /// </summary>
        public Signal<UpgradeOfferSlide> OnClick = new Signal<UpgradeOfferSlide>();

        #region Injections

        [Inject]
        public GameConversion Conversion { get; set; }

        [Inject]
        public IDataStorage DataStorage { get; set; }

        #endregion

        public UpgradeOfferEntity UpgradeOffer
        {
            get
            {
                return _upgradeOffer;
            }
        }

        #region Event Handler

        public void OnPointerClick(PointerEventData eventData)
        {
            SetSelected(true);
            OnClick.Dispatch(this);
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            // DOComplete finishes any running scale tween first, so quick press and release tweens
            // never overlap. A press shrinks the parent to 0.95 over 0.1 s.
            _txtInfo.transform.parent.DOComplete();
            _txtInfo.transform.parent.DOScale(new Vector3(.95f, .95f), 0.1f);
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            _txtInfo.transform.parent.DOComplete();
            // A release returns the parent to full size over 0.2 s, with an OutBack overshoot of
            // 1.2.
            _txtInfo.transform.parent.DOScale(new Vector3(1, 1), 0.2f).SetEase(Ease.OutBack, 1.2f);
        }

        #endregion

        #region Base Methods

        public override void SetData(Entity offer)
        {
            _upgradeOffer = (UpgradeOfferEntity)offer;

            _imgBuilding.sprite = AssetManager.GetSprite(_upgradeOffer.GetSpriteName());
            _imgBuilding.SetNativeSize();

            // Shows DiscountPrice when IsDiscounted, otherwise Price. The same flag drives the red
            // colour and the promo banner.
            _txtPrice.text = Conversion.NumToString(_upgradeOffer.IsDiscounted ? _upgradeOffer.DiscountPrice : _upgradeOffer.Price);
            _txtPrice.color = _upgradeOffer.IsDiscounted ? ViewGlobals.ColorPremiumRed : ViewGlobals.ColorTextDefault;
            ShowPromoBanner(_upgradeOffer.IsDiscounted);

            string locaId = _upgradeOffer.GetLocaId();
            SetTitle(Loca.GetText(locaId));
            // The info key swaps "label_upgradename" for "text_upgrade_short" in the title key. If
            // the title key lacks that part, the title key is reused as is. Placeholders "0" and
            // "1" get the two upgrade values and "currency" gets the configured symbol.
            _txtInfo.text = Loca.GetText(locaId.Replace("label_upgradename", "text_upgrade_short"), new Dictionary<string, object>() { { "0", _upgradeOffer.UpgradeValue }, { "1", _upgradeOffer.UpgradeValue2 }, { "currency", DataStorage.Get<ConfigLangEntity>().CurrencySymbol } });

            // Only "active" shows the remaining days. Any other status, empty included, shows a
            // one-year duration.
            if (_upgradeOffer.Status == "active")
            {
                _txtContractDuration.text = "<b>" + Loca.GetText("label_duration_colon") + "</b>\t" + Loca.GetText("label_active_days", new Dictionary<string, object>() { { "days", _upgradeOffer.RemainingDays } });
            }
            else
            {
                _txtContractDuration.text = "<b>" + Loca.GetText("label_duration_colon") + "</b>\t" + Loca.GetText("label_one_year");
            }

            // A null or empty status hides the badge. Any non-empty status other than "active" is
            // shown as terminated, in red with a clock icon.
            if (!string.IsNullOrEmpty(_upgradeOffer.Status))
            {
                var isActive = _upgradeOffer.Status == "active";
                _pnlStatus.alpha = 1;
                _txtStatus.text = Loca.GetText(isActive ? "label_extend_upgrade" : "label_upgrade_terminated");
                _imgStatusBg.color = isActive ? ViewGlobals.ColorButtonBlue : ViewGlobals.ColorButtonRed;
                _imgStatusIcon.sprite = AssetManager.GetSprite(isActive ? "checkmark_on" : "countdown_clock");
                // The icon takes the background's colour, so both change together between blue and
                // red.
                _imgStatusIcon.color = _imgStatusBg.color;
            }
            else
            {
                _pnlStatus.alpha = 0;
            }
        }

        public void SetSelected(bool select)
        {
            _imgSelected.enabled = select;
        }

        #endregion
    }
}
