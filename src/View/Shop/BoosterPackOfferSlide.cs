/*
 * Shows one booster-pack offer at a time from a list: its title, promotion banner, description, a
 * row of pack images and, for offers with bonus packs, a countdown to the offer's end.
 * ShowPackAtIndex renders the offer at an index and can report it through OnOfferSelect. When the
 * countdown completes, that is reported through OnOfferEnd, and on resuming from pause the
 * countdown is recomputed from game time.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class BoosterPackOfferSlide : ShopOfferSlide
    {
        [Inject]
        public ApplicationPauseStateChanged ApplicationPauseStateChanged { get; set; }

        [Inject]
        public GameTime Time { get; set; }

        public Signal<BoosterPackOfferSlide> OnOfferEnd = new Signal<BoosterPackOfferSlide>();
        public Signal<BoosterpackOfferEntity> OnOfferSelect = new Signal<BoosterpackOfferEntity>();

        [SerializeField]
        private BoosterPack[] _boosterPacks;

        [SerializeField]
        private CountdownWidget _countdownWidget;

        private List<BoosterpackOfferEntity> _boosterOffers;
        /// <summary>
        /// Index into _boosterOffers of the shown offer, or -1 when an empty list was set.
        /// </summary>
        private int _currentIndex;

        [SerializeField]
        private CanvasGroup _pnlRemainingTime;

        [SerializeField]
        private Text _txtInfo;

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

        /// <summary>
        /// Replaces the list with the single given offer and shows it, dispatching OnOfferSelect.
        /// </summary>
        public override void SetData(Entity offer)
        {
            if (_boosterOffers == null)
                _boosterOffers = new List<BoosterpackOfferEntity>();
            else
                _boosterOffers.Clear();

            _boosterOffers.Add((BoosterpackOfferEntity) offer);
            ShowPackAtIndex(0);
        }

        public void SetData(List<BoosterpackOfferEntity> boosterOffers)
        {
            // The caller's list is kept, not copied, so changes the caller makes to it later are
            // seen here.
            _boosterOffers = boosterOffers;
            if (boosterOffers.Count == 0)
            {
                _currentIndex = -1;
                return;
            }
            // The first offer is shown without dispatching OnOfferSelect.
            ShowPackAtIndex(0, false);
        }

        public void ShowPackAtIndex(int index, bool dispatchEvent = true)
        {
            _currentIndex = index;
            BoosterpackOfferEntity offer = _boosterOffers[_currentIndex];

            if (dispatchEvent)
                OnOfferSelect.Dispatch(offer);

            // stacksize is "3+1" for Amount 3 with AdditionalAmount 1, and "5" for Amount 5 with
            // none.
            SetTitle(Loca.GetText("label_boostertitle", new Dictionary<string, object>
            {
                {"stacksize", offer.AdditionalAmount > 0 ? offer.Amount + "+" + offer.AdditionalAmount : offer.Amount.ToString()},
                {"boostername", Loca.GetText("label_booster_" + offer.Rarity)}
            }));

            // A special pack shows the banner even without bonus packs, always with the plus-one
            // text. Otherwise AdditionalAmount 2, for example, gives the plus-x text with 2 as
            // parameter "0".
            bool promotionActive = offer.AdditionalAmount > 0 || offer.PackType == "special";
            string promotionBannerText = offer.AdditionalAmount == 1 || offer.PackType == "special"
                ? Loca.GetText("label_booster_plus1")
                : Loca.GetText("label_booster_plusx", new Dictionary<string, object>{{"0", offer.AdditionalAmount}});

            ShowPromoBanner(promotionActive, promotionBannerText);

            UpdateTimer(offer);

            string info;
            if (offer.Rarity == "misc")
            {
                info = Loca.GetText("text_standardbooster") + "\n";
                // Rarities are appended in PackRarityOrder, and any whose amount is 0 or less adds
                // nothing.
                foreach (string rarity in BoosterPackEntity.PackRarityOrder)
                {
                    int amount = System.Convert.ToInt32(offer.RandContent[rarity]);
                    if (amount <= 0)
                        continue;

                    // The rare entry uses the standard-set label with its amount as commonamount
                    // and has no leading comma. Every other rarity appends a bold comma, the
                    // amount with "x" and the quoted rarity label.
                    if (rarity == "rare")
                        info += "<b>" + Loca.GetText("label_boosterset_standard", new Dictionary<string, object> {{"commonamount", amount}}) + "</b>";
                    else
                        info += "<b>, " + amount + "x \"" + Loca.GetText("label_rarity_" + rarity) + "\"</b>";
                }

                _txtInfo.text = info;
            }
            else
            {
                _txtInfo.text = Loca.GetText("text_raritybooster", new Dictionary<string, object>
                {
                    {"amount", offer.CardsInPack},
                    {"rarity", Loca.GetText("label_rarity_" + offer.Rarity)}
                });
            }

            for (int i = 0; i < _boosterPacks.Length; i++)
            {
                BoosterPack boosterPack = _boosterPacks[i];
                // Only the first Amount pack images are visible: with five widgets and Amount 3,
                // indices 0 to 2 show and 3 to 4 are transparent. Bonus packs add no images.
                if (i < offer.Amount)
                {
                    boosterPack.CanvasGroup.alpha = 1f;
                    boosterPack.SetData(offer.PackName, offer.Rarity, "standard");
                }
                else
                    boosterPack.CanvasGroup.alpha = 0f;
            }
        }

        private void UpdateTimer(BoosterpackOfferEntity offer)
        {
            _pnlRemainingTime.alpha = offer.AdditionalAmount > 0 ? 1f : 0f;
            // The timer gets the seconds left until EndtimeDateTime by game time, for example 90
            // for an end 90 seconds ahead. Offers without bonus packs start it with 0 and hide its
            // panel.
            _countdownWidget.StartTimer(offer.AdditionalAmount > 0 ? (int) offer.EndtimeDateTime.Subtract(Time.GetTime(retrieveFromTimeStamp: false)).TotalSeconds : 0);
        }

        private void OnTimerEnded()
        {
            OnOfferEnd.Dispatch(this);
        }

        private void OnApplicationStateChanged(bool paused)
        {
            // Pause events are ignored; only resuming recalculates the timer.
            if (paused)
                return;

            // Update timer after application is paused to see any changes
            if (_currentIndex > -1 && _boosterOffers[_currentIndex].AdditionalAmount > 0)
                UpdateTimer(_boosterOffers[_currentIndex]);
        }
    }
}
