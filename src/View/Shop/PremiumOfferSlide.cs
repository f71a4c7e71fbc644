/*
 * Fills one premium shop slide from a premium offer: title, pack image, promo banner, countdown,
 * and a row of extra cards and booster packs placed on fixed anchors. Card and pack views come
 * from injected pools and are added to the view context. ClearExtras returns them before every
 * refill, so SetData can be called again on the same slide. The countdown runs only for offers of
 * type offer and is restarted from game time when the application resumes. Public handlers open
 * info popups for premium bonuses, and the card bonus text is chosen by the offer's duration in
 * days.
 */
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.pool.api;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop {
    public class PremiumOfferSlide : ShopOfferSlide {
        /// <summary>
        /// Scale per anchor slot, indexed by slot rather than by pack number, so packs placed after
        /// N cards use entries from index N onward.
        /// </summary>
        private static readonly float[] ScaleFactorsBoosterpack = {
                0.9f, 0.9f, 0.8f, 0.8f, 0.7f, 0.7f
        };
        /// <summary>
        /// Scale per anchor slot for card views; cards always fill the first slots, starting at
        /// index 0.
        /// </summary>
        private static readonly float[] ScaleFactorsCard = {
                0.35f, 0.35f, 0.3f, 0.3f, 0.25f, 0.25f
        };
        /// <summary>
        /// Shared slots for extras: cards take slots 0 to CardAmount-1, and packs follow from slot
        /// CardAmount.
        /// </summary>
        [SerializeField]
        private RectTransform[] _anchorsExtras;
        [SerializeField]
        private CanvasGroup _btnExtras;
        [SerializeField]
        private CountdownWidget _countdownWidget;
        [SerializeField]
        private Image _imgPremiumPack;

        [SerializeField]
        private CanvasGroup _pnlRemainingTime;
        /// <summary>
        /// Offer last passed to SetData; the card bonus popup and the resume handler read it.
        /// </summary>
        private PremiumOfferEntity _premiumOffer;
        /// <summary>
        /// Pooled views currently shown, kept so ClearExtras can return them.
        /// </summary>
        private List<BoosterCard> _shownCards;

        private List<BoosterPack> _shownPacks;

        public PremiumOfferSlide() {}

        [Inject]
        public ApplicationPauseStateChanged ApplicationPauseStateChanged {
            get;
            set;
        }

        [Inject(ViewElementType.BoosterCardSmall)]
        public IPool<GameObject> BoosterCardPool {
            get;
            set;
        }

        [Inject(ViewElementType.BoosterPack)]
        public IPool<GameObject> BoosterPackPool {
            get;
            set;
        }

        [Inject]
        public IDataStorage DataStorage {
            get;
            set;
        }

        [Inject]
        public ShowPopupSignal ShowPopupSignal {
            get;
            set;
        }

        [Inject]
        public GameTime Time {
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
            if (_shownCards == null) {
                _shownCards = new List<BoosterCard>();
            }
            if (_shownPacks == null) {
                _shownPacks = new List<BoosterPack>();
            }
        }

        protected override void Start() {
            base.Start();
            ApplicationPauseStateChanged.AddListener(OnApplicationStateChanged);
        }

        protected override void OnDestroy() {
            ApplicationPauseStateChanged.RemoveListener(OnApplicationStateChanged);
            base.OnDestroy();
        }

        /// <summary>
        /// For offers of type offer, the title is label_offer_&lt;Name&gt;; any other type uses the
        /// days-duration text with Days filled in.
        /// </summary>
        public override void SetData(Entity offer) {
            _premiumOffer = (PremiumOfferEntity) offer;
            SetTitle(_premiumOffer.OfferType == "offer"
                             ? Loca.GetText("label_" + _premiumOffer.OfferType + "_" + _premiumOffer.Name)
                             : Loca.GetText("label_daysduration", new Dictionary<string, object> {
                                     {"days", _premiumOffer.Days}
                             }));
            // The pack image is looked up by duration; for example, Days 90 gives the sprite key
            // gu_premium_90.
            _imgPremiumPack.sprite = AssetManager.GetSprite("gu_premium_" + _premiumOffer.Days);
            ShowPromoBanner(_premiumOffer.OfferType == "offer", null);
            UpdateTimer(_premiumOffer);

            // Returns the previous offer's extras to their pools before placing new ones, so a
            // reused slide does not accumulate views.
            ClearExtras();
            for (int i = 0; i < _premiumOffer.CardAmount; i++) {
                // The same card row is fetched on every pass, so all CardAmount views show the
                // same card.
                CardEntity card = DataStorage.Get<CardsAggregate>().GetCardByRowId(_premiumOffer.CardRowId);
                BoosterCard cardView = BoosterCardPool.GetInstance().GetComponent<BoosterCard>();
                ViewController.AddToContext(cardView);
                // Card i goes to anchor i and uses scale ScaleFactorsCard[i].
                cardView.RectTransform.SetParent(_anchorsExtras[i], false);
                cardView.RectTransform.localScale = new Vector3(ScaleFactorsCard[i], ScaleFactorsCard[i]);
                cardView.SetData(card);
                _shownCards.Add(cardView);
            }
            for (int i = 0; i < _premiumOffer.BoosterAmount; i++) {
                // Each booster info entry is cast to an ASObject and wrapped in a
                // BoosterPackEntity to read its name, rarity and pack type.
                BoosterPackEntity boosterItem = new BoosterPackEntity((FluorineFx.ASObject) _premiumOffer.BoosterInfos[i]);
                BoosterPack boosterPack = BoosterPackPool.GetInstance().GetComponent<BoosterPack>();
                ViewController.AddToContext(boosterPack);
                // Example: with 2 cards, pack 0 goes to anchor 2 and uses
                // ScaleFactorsBoosterpack[2].
                boosterPack.RectTransform.SetParent(_anchorsExtras[_premiumOffer.CardAmount + i], false);
                boosterPack.RectTransform.localScale =
                        new Vector3(ScaleFactorsBoosterpack[_premiumOffer.CardAmount + i], ScaleFactorsBoosterpack[_premiumOffer.CardAmount + i]);
                boosterPack.SetData(boosterItem.BoosterPackName, boosterItem.Rarity, boosterItem.PackType, false);
                _shownPacks.Add(boosterPack);
            }
            // The extras button is hidden and stops receiving input when the offer has neither
            // cards nor packs.
            _btnExtras.alpha = _premiumOffer.CardAmount > 0 || _premiumOffer.BoosterAmount > 0 ? 1f : 0f;
            _btnExtras.blocksRaycasts = _btnExtras.interactable = _premiumOffer.CardAmount > 0 || _premiumOffer.BoosterAmount > 0;
        }

        /// <summary>
        /// Only offers of type offer show the remaining-time panel; others get a zero-second timer
        /// with the panel hidden. The seconds are the end time minus the current game time,
        /// truncated to an int.
        /// </summary>
        private void UpdateTimer(PremiumOfferEntity offer) {
            _pnlRemainingTime.alpha = offer.OfferType == "offer" ? 1f : 0f;
            _countdownWidget.StartTimer(offer.OfferType == "offer" ? (int) offer.EndtimeDateTime.Subtract(Time.GetTime(false)).TotalSeconds : 0);
        }

        /// <summary>
        /// Each view is removed from the context and detached before going back to its pool. Only
        /// cards are Reset; packs are returned as they are.
        /// </summary>
        private void ClearExtras() {
            foreach (BoosterCard cardView in _shownCards) {
                ViewController.RemoveFromContext(cardView);
                cardView.RectTransform.SetParent(null, false);
                cardView.Reset();
                BoosterCardPool.ReturnInstance(cardView.gameObject);
            }
            _shownCards.Clear();
            foreach (BoosterPack cardView in _shownPacks) {
                ViewController.RemoveFromContext(cardView);
                cardView.RectTransform.SetParent(null, false);
                BoosterPackPool.ReturnInstance(cardView.gameObject);
            }
            _shownPacks.Clear();
        }

        //Handling premium shop notifications
        public void OnShowTrainingBonus() {
            // The bonus handlers above OnShowCardBonus each dispatch a popup with fixed header and
            // message keys and never read the offer.
            ShowPopupVo popupPromo = new ShowPopupVo {Header = Loca.GetText("label_premium_training"), Message = Loca.GetText("text_premium_training")};
            ShowPopupSignal.Dispatch(popupPromo);
        }

        public void OnShowStadiumBonus() {
            ShowPopupVo popupPromo = new ShowPopupVo {Header = Loca.GetText("label_premium_stadium"), Message = Loca.GetText("text_premium_stadium")};
            ShowPopupSignal.Dispatch(popupPromo);
        }

        public void OnShowYouthBonus() {
            ShowPopupVo popupPromo = new ShowPopupVo {Header = Loca.GetText("label_premium_youth"), Message = Loca.GetText("text_premium_youth")};
            ShowPopupSignal.Dispatch(popupPromo);
        }

        public void OnShowStatBonus() {
            ShowPopupVo popupPromo = new ShowPopupVo {Header = Loca.GetText("label_premium_stat"), Message = Loca.GetText("text_premium_stat")};
            ShowPopupSignal.Dispatch(popupPromo);
        }

        public void OnShowLogoBonus() {
            ShowPopupVo popupPromo = new ShowPopupVo {Header = Loca.GetText("label_premium_logo"), Message = Loca.GetText("text_premium_logo")};
            ShowPopupSignal.Dispatch(popupPromo);
        }

        public void OnShowCardBonus() {
            // No popup appears before SetData has run.
            if (_premiumOffer == null) {
                return;
            }
            ShowPopupVo popupPromo = new ShowPopupVo {Header = Loca.GetText("label_bonus")};

            // The message depends on Days. 14 and 365 use fixed texts, and 365 is further split by
            // offer Name. 90 inserts the long name of the offer's card. Any other duration
            // dispatches a popup with only the header.
            if (_premiumOffer.Days == 14) {
                popupPromo.Message = Loca.GetText("text_premium_incentive_14");
            } else if (_premiumOffer.Days == 90) {
                CardEntity card = DataStorage.Get<CardsAggregate>().GetCardByRowId(_premiumOffer.CardRowId);
                // If the card row is not found, no popup is shown at all.
                if (card == null) {
                    return;
                }
                popupPromo.Message = Loca.GetText("text_premium_incentive_90", new Dictionary<string, object> {
                        {
                                "cardname", Loca.GetText("label_card_" + card.Name + "_long")
                        }
                });
            } else if (_premiumOffer.Days == 365) {
                if (_premiumOffer.Name == "squadspot_365d") {
                    popupPromo.Message = Loca.GetText("text_premium_incentive_squad");
                } else if (_premiumOffer.Name == "premium_booster_365d") {
                    popupPromo.Message = Loca.GetText("text_premium_365d_promo_booster");
                } else {
                    popupPromo.Message = Loca.GetText("text_premium_incentive_365");
                }
            }
            ShowPopupSignal.Dispatch(popupPromo);
        }

        /// <summary>
        /// On resume the countdown is recomputed from game time, so the time spent paused is
        /// reflected; pausing itself changes nothing.
        /// </summary>
        private void OnApplicationStateChanged(bool paused) {
            if (!paused && _premiumOffer.OfferType == "offer") {
                UpdateTimer(_premiumOffer);
            }
        }
    }
}
