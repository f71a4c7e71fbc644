/*
 * Shows a discounted-stars offer for a club user event. SetData fills the title, package
 * thumbnail, percentage banner and countdown from the event's Loca dictionary. It shows the shop
 * button only while the event's Passed value is zero. The button listener is added in Start and
 * removed in OnDestroy. A click dispatches OnAction with the event's GoTo target and Param, read
 * from the event stored by the latest SetData call.
 */
using System;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using ELVABEX.MVCS.View.Shop;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Events
{
    public class UserEventStarsOffer : ViewWidget
    {
        [Inject]
        public IAssetManager AssetManager { get; set; }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public GameTime Time { get; set; }

        [SerializeField]
        private Button _btnGotoShop;

        [SerializeField]
        private CountdownWidget _countDownWidget;

        [SerializeField]
        private Image _imgPackage;

        [SerializeField]
        private ShopPromotionBanner _promoBanner;

        [SerializeField]
        private Text _txtName;

        public Signal<string, uint> OnAction = new Signal<string, uint>();

        private ClubUserEventEntity _userEvent;

        protected override void Start()
        {
            base.Start();
            _btnGotoShop.onClick.AddListener(OnActionClicked);
        }

        protected override void OnDestroy()
        {
            _btnGotoShop.onClick.RemoveListener(OnActionClicked);
            base.OnDestroy();
        }

        public void SetData(ClubUserEventEntity userEvent)
        {
            _userEvent = userEvent;
            _txtName.text = Loca.GetText("label_offer_stars_discount");

            // The image path loses "shop/" and ".swf" and gains "_thumb", so "shop/pack1.swf"
            // becomes the sprite name "pack1_thumb".
            string resourceName = Convert.ToString(_userEvent.Loca["image"]).Replace("shop/", string.Empty).Replace(".swf", string.Empty) + "_thumb";
            _imgPackage.sprite = AssetManager.GetSprite(resourceName);
            _imgPackage.SetNativeSize();

            int min = Convert.ToInt32(_userEvent.Loca["min_percentage"]);
            int max = Convert.ToInt32(_userEvent.Loca["max_percentage"]);
            // Both label keys get max as "percent"; min only decides between the exact-value label
            // and the "up to" label.
            _promoBanner.SetText(Loca.GetText(min == max ? "label_percent_value" : "label_up_to_percent_value", new System.Collections.Generic.Dictionary<string, object>()
            {
                { "percent", max }
            }));

            // A nonzero "end" Unix timestamp takes priority, and the timer gets the seconds from
            // the current game time to that moment. Otherwise "offerDuration" is used, and with
            // neither key no timer is started.
            if (_userEvent.Loca.ContainsKey("end") && Convert.ToUInt32(_userEvent.Loca["end"]) > 0)
            {
                _countDownWidget.StartTimer((int)(GameConversion.UnixTimestampToDateTime(Convert.ToUInt32(_userEvent.Loca["end"])).Subtract(Time.GetTime())).TotalSeconds);
            }
            else if (_userEvent.Loca.ContainsKey("offerDuration"))
            {
                if (_userEvent.Passed == 0)
                {
                    _countDownWidget.StartTimer(Convert.ToInt32(_userEvent.Loca["offerDuration"]));
                }
                else
                {
                    // Once Passed is nonzero, the seconds elapsed since ChangeDateTime are taken
                    // off the duration, so 3600 with 600 seconds elapsed starts the timer at 3000.
                    _countDownWidget.StartTimer(Convert.ToInt32(_userEvent.Loca["offerDuration"]) - (int)Time.GetTime().Subtract(_userEvent.ChangeDateTime).TotalSeconds);
                }
            }

            // The button's child Text is relabelled with the localized key formed from "label_"
            // plus the event's GoToLabel.
            _btnGotoShop.GetComponentInChildren<Text>().text = Loca.GetText("label_" + _userEvent.Data.GoToLabel);
            _btnGotoShop.gameObject.SetActive(_userEvent.Passed == 0);
        }

        private void OnActionClicked()
        {
            OnAction.Dispatch(_userEvent.Data.GoTo, _userEvent.Param);
        }
    }
}
