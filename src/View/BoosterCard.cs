/*
 * Shows one CardEntity in one of three layouts, chosen by the serialized _cardSize. SetData tints
 * the background by rarity and picks the card art. For the "top_player" card it instead builds a
 * PlayerPortrait child and loads its face asynchronously. It then fills the texts that belong to
 * the current layout. SetAmount only affects Medium cards, while Reset clears click listeners and,
 * for Small cards, turns the widget into a dim checkmark placeholder that the next SetData undoes.
 * Clicks dispatch ClickSignal with the current card.
 */
using System;
using System.Collections.Generic;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using UnityEngine.EventSystems;

namespace ELVABEX.MVCS.View
{
    public class BoosterCard : ViewWidget, IPointerClickHandler
    {
        /// <summary>
        /// Small shows the art and a category icon, Medium adds amount, level points and a short
        /// label, and Large adds name, description, rarity and level points.
        /// </summary>
        private enum BoosterCardSize
        {
            Small,
            Medium,
            Large
        }

        public Signal<CardEntity> ClickSignal = new Signal<CardEntity>();

        [Inject]
        public IAssetManager AssetManager { get; set; }

        /// <summary>
        /// Both return null until SetData has stored a card.
        /// </summary>
        public string CardCategory { get { return _card != null ? _card.Category : null; } }
        public string CardId { get { return _card != null ? _card.Id : null; } }

        [Inject]
        public GameLoca Loca { get; set; }

        [Inject]
        public ViewController ViewController { get; set; }
        
        [Inject]
        public IDataStorage DataStorage { get; set; }

        private CardEntity _card;

        [SerializeField]
        private BoosterCardSize _cardSize;
        [FormerlySerializedAs("ImgCard")]
        [SerializeField]
        private Image _imgCard;
        [SerializeField]
        private Image _imgCardBgAmbient;
        [SerializeField]
        private Image _imgCardBgBase;
        [SerializeField]
        private Image _imgCardBgHighlight;
        [SerializeField]
        private Image _imgEmptyOverlay;
        [SerializeField]
        private Image _imgType;

        [SerializeField]
        private CanvasGroup _pnlLevelPoints;

        [SerializeField]
        private Text _txtCardAmount;
        [SerializeField]
        private Text _txtCardName;
        [FormerlySerializedAs("TxtCardInfo")]
        [SerializeField]
        private Text _txtCardInfo;
        [SerializeField]
        private Text _txtLevelPoints;
        [SerializeField]
        private Text _txtRarity;

        /// <summary>
        /// Created lazily only for the "top_player" card and kept across SetData calls, so a
        /// repeated top_player card reuses it; destroyed when another card is set or when a Small
        /// card is Reset.
        /// </summary>
        private PlayerPortrait _topPlayerPortrait;

        #region Events
        public void OnPointerClick(PointerEventData eventData)
        {
            // Reset does not clear _card, so this only blocks clicks before the first SetData.
            if (_card == null) return;
            ClickSignal.Dispatch(_card);
        }
        #endregion

        public void SetData(CardEntity card)
        {
            _card = card;

            // A Small Reset disables these backgrounds, so SetData re-enables them; the base image
            // is re-enabled only in the Small branch below.
            _imgCardBgHighlight.enabled = _imgCardBgAmbient.enabled = true;
            // A rarity string not listed here leaves the colors of the previously shown card in
            // place; "coupon" and "special" share the special colors.
            switch (card.Rarity)
            {
                case "common":
                    _imgCardBgBase.color = ViewGlobals.ColorCardCommon;
                    _imgCardBgHighlight.color = ViewGlobals.ColorCardCommonHighlight;
                    break;
                case "uncommon":
                    _imgCardBgBase.color = ViewGlobals.ColorCardUncommon;
                    _imgCardBgHighlight.color = ViewGlobals.ColorCardUncommonHighlight;
                    break;
                case "rare":
                    _imgCardBgBase.color = ViewGlobals.ColorCardRare;
                    _imgCardBgHighlight.color = ViewGlobals.ColorCardRareHighlight;
                    break;
                case "ultrarare":
                    _imgCardBgBase.color = ViewGlobals.ColorCardUltrarare;
                    _imgCardBgHighlight.color = ViewGlobals.ColorCardUltrarareHighlight;
                    break;
                case "coupon":
                case "special":
                    _imgCardBgBase.color = ViewGlobals.ColorCardSpecial;
                    _imgCardBgHighlight.color = ViewGlobals.ColorCardSpecialHighlight;
                    break;
            }

            if (card.Name == "top_player")
            {
                _imgCard.sprite = AssetManager.GetSprite("img_coupon_bg");
                if (_topPlayerPortrait == null)
                {
                    _topPlayerPortrait = Instantiate(Resources.Load<GameObject>("Prefabs/PlayerPortrait")).GetComponent<PlayerPortrait>();
                    ViewController.AddToContext(_topPlayerPortrait);
                    _topPlayerPortrait.RectTransform.SetParent(_imgCard.rectTransform, false);
                    // Medium gets 1.4 scale, Small and Large both get 1.7.
                    _topPlayerPortrait.RectTransform.localScale = _cardSize == BoosterCardSize.Medium ? new Vector3(1.4f, 1.4f) : new Vector3(1.7f, 1.7f);
                }

                // Clearing jersey and face first keeps the previous face from showing while the
                // new one loads, or at all when no top player is configured.
                _topPlayerPortrait.SetJersey(null, ViewGlobals.ColorWhite, ViewGlobals.ColorWhite);
                _topPlayerPortrait.SetFace(null);
                if (DataStorage.Get<ConfigClubEntity>().TopPlayer != null)
                {
                    var player = new PlayerEntity(DataStorage.Get<ConfigClubEntity>().TopPlayer);

                    // The face URL comes from ConfigGeneralEntity using the player's PicUrl, and
                    // OnFaceLoaded applies the sprite later.
                    AssetManager.LoadImage(DataStorage.Get<ConfigGeneralEntity>().GetFaceUrl(player.PicUrl), OnFaceLoaded);
                }                    
            }
            else
            {
                // Advanced variants share art with their base card: a name "x_advanced" looks up
                // "img_x". Switching away from top_player destroys the portrait.
                _imgCard.sprite = AssetManager.GetSprite("img_" + _card.Name.Replace("_advanced", string.Empty));
                if (_topPlayerPortrait != null)
                {
                    Destroy(_topPlayerPortrait.gameObject);
                    _topPlayerPortrait = null;
                }
            }

            // Restores what a Small Reset changed: 480x500 art at y -300 in full white, plus the
            // category icon, where a category containing "special" maps to the "cd_coupon" sprite.
            if (_cardSize == BoosterCardSize.Small)
            {
                _imgCardBgBase.enabled = true;
                _imgEmptyOverlay.enabled = false;
                _imgCard.rectTransform.sizeDelta = new Vector2(480f, 500f);
                _imgCard.rectTransform.anchoredPosition = new Vector2(-1f, -300f);
                _imgCard.type = Image.Type.Simple;
                _imgCard.color = ViewGlobals.ColorWhite;
                _imgType.enabled = true;
                _imgType.sprite = AssetManager.GetSprite("cd_" + _card.Category.Replace("special", "coupon"));
            }
            else
            {
                // Coupon cards show no career points; the panel is hidden through alpha, not
                // deactivated.
                if (_card.Category != "coupon")
                {
                    _txtLevelPoints.text = _card.CareerPoints.ToString();
                    _pnlLevelPoints.alpha = 1f;
                }
                else
                {
                    _pnlLevelPoints.alpha = 0f;
                }

                if (_cardSize == BoosterCardSize.Medium)
                {
                    // Loca keys are built from the card name: name "x" reads "label_card_x_short".
                    _txtCardInfo.text = Loca.GetText("label_card_" + _card.Name + "_short");
                } else if (_cardSize == BoosterCardSize.Large)
                {
                    _txtCardName.text = Loca.GetText("label_card_" + _card.Name + "_short");
                    // The description text gets DescriptionReplacementValue bound to the
                    // placeholder key "0".
                    _txtCardInfo.text = Loca.GetText("text_card_" + _card.Name, new Dictionary<string, object> { { "0", _card.DescriptionReplacementValue } });
                    _txtRarity.text = Loca.GetText("label_rarity_" + _card.Rarity);
                }
                
            }
        }

        /// <summary>
        /// The load may finish after the portrait was destroyed by a card switch or Reset; the null
        /// check drops that late result.
        /// </summary>
        private void OnFaceLoaded(string picUrl, Sprite face)
        {
            if (_topPlayerPortrait == null)
                return;

            _topPlayerPortrait.SetFace(face);
        }

        public void SetAmount(int amount, bool usable = true)
        {
            // Only the Medium layout has an amount text, so the other sizes ignore this call.
            if (_cardSize != BoosterCardSize.Medium)
                return;

            _txtCardAmount.text = amount.ToString();
            // Example: amount 3 with usable false still shows the overlay, and so does amount 0
            // with usable true.
            _imgEmptyOverlay.enabled = amount == 0 || !usable;
        }

        public void Reset()
        {
            // Small cards rest at 0.38 scale, all others at 1.
            RectTransform.localScale = _cardSize == BoosterCardSize.Small ? new Vector3(0.38f, 0.38f) : Vector3.one;
            // Every listener is removed, so owners must subscribe again after each Reset.
            ClickSignal.RemoveAllListeners();
            if (_cardSize == BoosterCardSize.Small)
            {
                // Small placeholder: a 104x104 "checkmark_off" sprite at y -378 at half alpha,
                // with the overlay on and the backgrounds and type icon hidden.
                _imgCard.sprite = AssetManager.GetSprite("checkmark_off");
                _imgCard.rectTransform.sizeDelta = new Vector2(104f, 104f);
                _imgCard.rectTransform.anchoredPosition = new Vector2(0f, -378f);
                _imgCard.type = Image.Type.Simple;
                _imgCard.color = new Color(1f, 1f, 1f, 0.5f);
                _imgEmptyOverlay.enabled = true;
                _imgCardBgBase.enabled = _imgCardBgHighlight.enabled = _imgCardBgAmbient.enabled = false;
                _imgType.enabled = false;
                if (_topPlayerPortrait != null)
                {
                    Destroy(_topPlayerPortrait.gameObject);
                    _topPlayerPortrait = null;
                }
            }
            else
            {
                // Medium and Large only blank the info text and set level points to "-"; art, name
                // and colors stay as they were.
                _txtCardInfo.text = string.Empty;
                _txtLevelPoints.text = "-";
                
                if (_cardSize == BoosterCardSize.Medium)
                {
                    _txtCardAmount.text = "0";
                }
            }
        }
    }
}
