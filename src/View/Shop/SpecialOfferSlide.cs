/*
 * Renders one shop offer slide for either a global shop offer or a per-user offer, and SetData
 * picks the path from the entity's Type string. The user path fills in the headline, a cleaned
 * info text and a countdown from RemainingTime. It then shows either one card or a row of pooled
 * booster packs. The global path builds its title and info text from localization keys derived
 * from PackageName, and shows a card, a single pack or a general offer image. Title and info text
 * are cached for the info popup. The offer and the time it was set are kept so the countdown can
 * be recomputed when the app resumes from pause.
 */
using DG.Tweening;
using FluorineFx;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using ELVABEX.MVCS.View.Elements;
using strange.extensions.signal.impl;
using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class SpecialOfferSlide : ShopOfferSlide
    {
        /// <summary>
        /// These scales apply only when an offer has more than one pack. Index 0 gets 1.2, indices
        /// 1 and 2 get 1, and index 3 or higher gets 0.8. A single pack is scaled separately to
        /// 1.7.
        /// </summary>
        private const float BoosterPackFullScaleFactor = 1.2f;
        private const float BoosterPackMidScaleFactor = 1f;
        private const float BoosterPackSmallScaleFactor = 0.8f;

        [SerializeField]
        private BoosterCard _boosterCard;

        [SerializeField]
        private BoosterPack _boosterPack;

        /// <summary>
        /// Pool of pack views for user offers, created in Awake if still null. SetData reuses
        /// entries by index and hides surplus ones instead of destroying them.
        /// </summary>
        private List<BoosterPack> _boosterPacks;

        [SerializeField]
        private Button _btnInfo;

        [SerializeField]
        private CountdownWidget _countdownWidget;

        /// <summary>
        /// The entity last passed to SetData. Its runtime type decides how
        /// OnApplicationStateChanged recomputes the countdown.
        /// </summary>
        private Entity _dataOffer;

        /// <summary>
        /// Game time when a user offer was set. RemainingTime is a duration counted from this
        /// moment, so the resume handler subtracts the elapsed seconds from it.
        /// </summary>
        private DateTime _userOfferSetTime;

        [SerializeField]
        private Image _imgOffer;

        private string _offerInfoText;

        private string _offerTitle;

        [SerializeField]
        private CanvasGroup _pnlBoosterPacks;

        [SerializeField]
        private CanvasGroup _pnlRemainingTime;

        #region Injections

        [Inject]
        public ApplicationPauseStateChanged ApplicationPauseStateChanged { get; set; }
        [Inject]
        public IDataStorage DataStorage { get; set; }
        [Inject]
        public ShowPopupSignal ShowPopupSignal { get; set; }
        [Inject]
        public GameTime Time { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }

        #endregion

        protected override void Awake()
        {
            base.Awake();
            if (_boosterPacks == null)
            {
                _boosterPacks = new List<BoosterPack>();
            }
        }

        protected override void Start()
        {
            base.Start();
            _btnInfo.onClick.AddListener(OnInfoClicked);
            // Subscribed here and removed in OnDestroy, so only a started slide reacts to pause
            // changes.
            ApplicationPauseStateChanged.AddListener(OnApplicationStateChanged);
        }

        protected override void OnDestroy()
        {
            _btnInfo.onClick.RemoveListener(OnInfoClicked);
            ApplicationPauseStateChanged.RemoveListener(OnApplicationStateChanged);
            base.OnDestroy();
        }

        /// <summary>
        /// Any Type other than the two handled strings leaves the slide unchanged.
        /// </summary>
        public override void SetData(Entity offer)
        {
            if (offer.Type == "global_shop_offer")
            {
                SetData((GlobalOfferEntity)offer);
            }
            else if (offer.Type == "v_user_offer")
            {
                SetData((UserOfferEntity)offer);
            }
        }

        private void SetData(UserOfferEntity userOffer)
        {
            _dataOffer = userOffer;
            // Image, single card and single pack are reset first so nothing from a previously
            // shown global offer stays visible.
            _imgOffer.enabled = false;
            _boosterCard.gameObject.SetActive(false);
            _boosterPack.gameObject.SetActive(false);

            _offerTitle = userOffer.OfferHeadline;
            SetTitle(_offerTitle);

            // Removes "/-" markers and turns literal backslash-n sequences into real line breaks.
            // It then turns a "<b>" placed right before a line break into "</b>". Order matters:
            // the third replace can only match after the second has produced real newlines.
            var strBuilder = new StringBuilder(userOffer.OfferText);
            strBuilder.Replace("/-", string.Empty);
            strBuilder.Replace("\\n", "\n");
            strBuilder.Replace("<b>\n", "</b>\n");
            _offerInfoText = strBuilder.ToString();

            _userOfferSetTime = Time.GetTime(false);
            // A zero or negative duration hides the time panel and starts no timer.
            int remainingTime = Convert.ToInt32(userOffer.RemainingTime);
            if (remainingTime > 0)
            {
                _pnlRemainingTime.alpha = 1;
                _countdownWidget.StartTimer(remainingTime);
            }
            else
            {
                _pnlRemainingTime.alpha = 0;
            }

            if (userOffer.ClientType == "card")
            {
                _boosterCard.gameObject.SetActive(true);

                _pnlBoosterPacks.alpha = 0;
                // For card offers, Data holds a card row id, which is converted to uint and looked
                // up in CardsAggregate.
                var cardEntity = DataStorage.Get<CardsAggregate>().GetCardByRowId(Convert.ToUInt32(userOffer.Data));
                _boosterCard.SetData(cardEntity);
            }
            else if (userOffer.ClientType == "boosterpack")
            {
                _pnlBoosterPacks.alpha = 1;

                // Each element of Data is an ASObject that BoosterPackEntity wraps below.
                object[] packData = (object[])userOffer.Data; // can contain multiple elements
                for (int i = 0; i < packData.Length; i++)
                {
                    object be = packData[i];
                    BoosterPack bp;
                    if (i < _boosterPacks.Count)
                    {
                        bp = _boosterPacks[i];
                        bp.gameObject.SetActive(true);
                    }
                    else
                    {
                        bp = (BoosterPack)ViewController.AddToContext(typeof(BoosterPack), _pnlBoosterPacks.gameObject);
                        // Positions are set only when a pack is created, and depend only on its
                        // index. An even i gives Clamp(i-1,0,2)*120 and an odd i gives
                        // Clamp(-i,-2,-1)*120. So i=0 → 0, i=1 → -120, i=2 → 120, i=3 → -240, i=4
                        // → 240, and i=5 is also clamped to -240.
                        bp.RectTransform.anchoredPosition = new Vector2((i % 2 == 0 ? Mathf.Clamp(i - 1, 0, 2) : Mathf.Clamp(-i, -2, -1)) * 40 * 3, 0);
                        _boosterPacks.Add(bp);
                    }
                    var be2 = new BoosterPackEntity((ASObject)be);
                    bp.SetData(be2.BoosterPackName, be2.Rarity, be2.PackType, true);

                    // center booster pack will got bigger
                    if (packData.Length > 1)
                    {
                        // Example: with four packs the scales are 1.2, 1, 1, 0.8 for indices 0 to
                        // 3.
                        float packScale = (i == 0 ? BoosterPackFullScaleFactor : (i < 3 ? BoosterPackMidScaleFactor : BoosterPackSmallScaleFactor));
                        bp.RectTransform.localScale = new Vector3(packScale, packScale);
                    }
                    else
                    {
                        // A lone pack is drawn at 1.7, larger than any multi-pack scale.
                        bp.RectTransform.localScale = new Vector3(1.7f, 1.7f);
                    }
                }
                //disable superfluous booster packs
                for (int x = packData.Length; x < _boosterPacks.Count; x++)
                {
                    // Hides pooled packs beyond this offer's count. With 4 pooled and 2 in Data,
                    // indices 2 and 3 are hidden.
                    _boosterPacks[x].gameObject.SetActive(false);
                }
            }
        }

        private void SetData(GlobalOfferEntity globalOffer)
        {
            _dataOffer = globalOffer;
            // Info text starts empty, so a single item whose PackageType is neither card nor
            // boosterpack ends with no info text.
            _offerInfoText = string.Empty;
            _pnlBoosterPacks.alpha = 0;

            // The title key uses the lowercased PackageName, while the info text keys below use
            // PackageName unchanged.
            _offerTitle = Loca.GetText("label_user_offer_" + globalOffer.PackageName.ToLower());
            SetTitle(_offerTitle);

            // Seconds left = the ExpiredStamp converted to DateTime minus current game time,
            // truncated to int. The result can be negative for an offer that has already expired.
            _countdownWidget.StartTimer((int)GameConversion.UnixTimestampToDateTime(globalOffer.ExpiredStamp).Subtract(Time.GetTime(false)).TotalSeconds);
            _pnlRemainingTime.alpha = 1;

            List<GlobalOfferPackageItemEntity> items = globalOffer.PackageItems;
            // One item shows that item as a card or pack. Two or more items hide both and show a
            // general image with a list of contents.
            if (items.Count == 1)
            {
                _imgOffer.enabled = false;
                var item = globalOffer.PackageItems[0];
                if (item.PackageType == "card")
                {
                    _boosterCard.gameObject.SetActive(true);
                    _boosterPack.gameObject.SetActive(false);

                    var cardEntity2 = new CardEntity(item.Data);
                    _boosterCard.SetData(cardEntity2);
                    _offerInfoText = Loca.GetText("text_user_offer_" + globalOffer.PackageName);
                }
                else if (item.PackageType == "boosterpack")
                {
                    _boosterCard.gameObject.SetActive(false);
                    _boosterPack.gameObject.SetActive(true);

                    var boosterPackEntity = new BoosterPackEntity(item.Data);
                    _boosterPack.SetData(boosterPackEntity.BoosterPackName, boosterPackEntity.Rarity, boosterPackEntity.PackType, false);

                    //info text
                    string cardList = string.Empty;
                    // Builds a list such as "2x <card> <rarity>, 1x ..." from each Content entry's
                    // cardId and num. It is inserted bold into placeholder "0".
                    for (int i = 0; i < boosterPackEntity.Content.Length; i++)
                    {
                        if (i > 0)
                        {
                            cardList += ", ";
                        }
                        var o = (ASObject)boosterPackEntity.Content[i];
                        var cardEntity = this.DataStorage.Get<CardsAggregate>().GetCardByRowId(Convert.ToUInt32(o["cardId"]));
                        cardList += Convert.ToInt32(o["num"]) + "x " + Loca.GetText("label_card_" + cardEntity.Name + "_short") + " " + Loca.GetText("label_rarity_" + cardEntity.Rarity);
                    }
                    _offerInfoText = Loca.GetText("text_user_offer_" + globalOffer.PackageName, new Dictionary<string, object>() { { "0", "<b>" + cardList + "</b>" } });
                }
                // Returning here skips the general image setup used only for multi-item packages.
                return;
            }

            _boosterCard.gameObject.SetActive(false);
            _boosterPack.gameObject.SetActive(false);
            string packageIngredients = string.Empty;
            // Premium items pass Amount as the day count. An item of another type adds nothing
            // except the separator before it.
            for (int i = 0; i < globalOffer.PackageItems.Count; i++)
            {
                if (i > 0)
                {
                    packageIngredients += ", ";
                }
                GlobalOfferPackageItemEntity item = globalOffer.PackageItems[i];
                if (item.PackageType == "premium")
                {
                    packageIngredients += Loca.GetText("label_premium_days", new Dictionary<string, object>() { { "0", item.Amount } });
                }
                else if (item.PackageType == "boosterpack")
                {
                    var boosterPackEntity = new BoosterPackEntity(item.Data);
                    packageIngredients += item.Amount + "x " + Loca.GetText("label_pack_" + boosterPackEntity.BoosterPackName);
                }
                else if (item.PackageType == "card")
                {
                    var cardEntity = new CardEntity(item.Data);
                    packageIngredients += item.Amount + "x " + Loca.GetText("label_card_" + cardEntity.Name + "_short") + " " + Loca.GetText("label_rarity_" + cardEntity.Rarity);
                }
            }
            // Multi-item packages fill placeholder "items", whereas the single-pack text above
            // uses "0".
            _offerInfoText = Loca.GetText("text_user_offer_" + globalOffer.PackageName, new Dictionary<string, object>() { { "items", "<b>" + packageIngredients + "</b>" } });

            _imgOffer.sprite = AssetManager.GetSprite("offer_general_" + globalOffer.PackageName);
            // SetNativeSize sizes the image to the sprite picked from PackageName.
            _imgOffer.SetNativeSize();
            _imgOffer.enabled = true;
        }

        private void OnInfoClicked()
        {
            // Uses the title and text cached by the last SetData, so both are null until SetData
            // has run.
            ShowPopupVo popupData = new ShowPopupVo();
            popupData.Header = _offerTitle;
            popupData.Message = _offerInfoText;
            ShowPopupSignal.Dispatch(popupData);
        }

        /// <summary>
        /// Acts only on resume. For user offers, remaining = RemainingTime minus seconds since it
        /// was set: 3600 given and resumed 600 s later gives 3000. Global offers recompute from
        /// their absolute expiry and leave the panel's alpha as it is.
        /// </summary>
        private void OnApplicationStateChanged(bool paused)
        {
            if (!paused)
            {
                if (_dataOffer is UserOfferEntity)
                {
                    var userOffer = (UserOfferEntity)_dataOffer;
                    int remainingTime = Convert.ToInt32(userOffer.RemainingTime) - (int)Time.GetTime(false).Subtract(_userOfferSetTime).TotalSeconds;
                    if (remainingTime > 0)
                    {
                        _pnlRemainingTime.alpha = 1;
                        _countdownWidget.StartTimer(remainingTime);
                    }
                    else
                    {
                        _pnlRemainingTime.alpha = 0;
                    }
                }
                else if (_dataOffer is GlobalOfferEntity)
                {
                    var topOffer = (GlobalOfferEntity)_dataOffer; // headlines
                    _countdownWidget.StartTimer((int)GameConversion.UnixTimestampToDateTime(topOffer.ExpiredStamp).Subtract(Time.GetTime(false)).TotalSeconds);
                }
            }
        }
    }
}
