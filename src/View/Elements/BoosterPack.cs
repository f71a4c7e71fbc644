/*
 * Booster pack graphic that can be clicked while its CanvasGroup is interactable. Start loads the
 * color and shadow sprites. SetData picks the ambient sprite, tint and rarity badge from the pack
 * type and rarity. BurnDown adds a radially filled Image and a Mask to the pack and spawns two
 * mirrored FlameAnimation instances beside it. When the left flame completes, the added Image and
 * Mask are removed and OnBurnDownComplete is dispatched.
 */
using ELVABEX.MVCS.Controller;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Elements
{
    public class BoosterPack : ViewWidget, IPointerClickHandler
    {
        public Signal<BoosterPack> ClickSignal = new Signal<BoosterPack>();
        public Signal<BoosterPack> OnBurnDownComplete = new Signal<BoosterPack>();

        [Inject]
        public IAssetManager AssetManager { get; set; }

        [SerializeField]
        private Image _imgAmbient;
        [SerializeField]
        private Image _imgColor;
        [SerializeField]
        private Image _imgRarity;
        [SerializeField]
        private Image _imgShadow;

        public void OnPointerClick(PointerEventData eventData)
        {
            // This widget's CanvasGroup doubles as the click gate, so disabling interaction also
            // blocks ClickSignal.
            if (!CanvasGroup.interactable)
                return;
            ClickSignal.Dispatch(this);
        }
        
        protected override void Start()
        {
            base.Start();
            // SetData never touches these two sprites, so it works whether it runs before or after
            // Start.
            _imgColor.sprite = AssetManager.GetSprite("boosterpack_color");
            _imgShadow.sprite = AssetManager.GetSprite("boosterpack_shadow");
        }

        public void SetData(string packName, string rarity, string packType, bool showShadow = false)
        {
            // Standard packs use the shared ambient sprite with a tint and rarity badge. An
            // unlisted rarity keeps the previous tint and badge but still enables both.
            if (packType == "standard")
            {
                _imgAmbient.sprite = AssetManager.GetSprite("boosterpack_ambient");
                switch (rarity)
                {
                    case "misc":
                        _imgColor.color = ViewGlobals.ColorBoosterPackMisc;
                        _imgRarity.sprite = AssetManager.GetSprite("boosterpack_rarity_standard");
                        break;
                    case "uncommon":
                        _imgColor.color = ViewGlobals.ColorBoosterPackUncommon;
                        _imgRarity.sprite = AssetManager.GetSprite("boosterpack_rarity_uncommon");
                        break;
                    case "rare":
                        _imgColor.color = ViewGlobals.ColorBoosterPackRare;
                        _imgRarity.sprite = AssetManager.GetSprite("boosterpack_rarity_rare");
                        break;
                    case "ultrarare":
                        _imgColor.color = ViewGlobals.ColorBoosterPackUltraRare;
                        _imgRarity.sprite = AssetManager.GetSprite("boosterpack_rarity_ultrarare");
                        break;
                }
                _imgColor.enabled = _imgRarity.enabled = true;
            }
            else
            {
                // Other pack types look for a pack-specific sprite "boosterpack_" + packName; if
                // none is returned, the generic ambient tinted black is used. These pack types
                // never show a rarity badge.
                var ambient = AssetManager.GetSprite("boosterpack_" + packName);
                if (ambient != null)
                {
                    _imgAmbient.sprite = ambient;
                    _imgColor.enabled = false;
                }
                else
                {
                    _imgAmbient.sprite = AssetManager.GetSprite("boosterpack_ambient");
                    _imgColor.color = ViewGlobals.ColorBlack;
                    _imgColor.enabled = true;
                }

                _imgRarity.enabled = false;
            }

            // Shadow visibility does not depend on the pack type and defaults to off.
            _imgShadow.enabled = showShadow;
        }

        public void BurnDown()
        {
            // This Image serves as the Mask graphic: it is filled radially, hidden via
            // showMaskGraphic false, and handed to the left flame as ImgFill.
            var mask = gameObject.AddComponent<Image>();
            mask.sprite = AssetManager.GetSprite("boosterpack_ambient");
            mask.type = Image.Type.Filled;
            mask.fillMethod = Image.FillMethod.Radial360;
            var imageMask = gameObject.AddComponent<Mask>();
            imageMask.showMaskGraphic = false;
            var prefab = Resources.Load<GameObject>("Prefabs/FlameAnimation");
            var trailLeft = Instantiate(prefab).GetComponent<Carddeck.FlameAnimation>();
            // Flames go under the pack's parent with copied anchors, pivot, position and scale, so
            // they overlay the pack without being children of the masked object.
            trailLeft.transform.SetParent(RectTransform.parent, false);
            var rectLeft = (RectTransform)trailLeft.transform;
            rectLeft.anchorMin = RectTransform.anchorMin;
            rectLeft.anchorMax = RectTransform.anchorMax;
            rectLeft.pivot = RectTransform.pivot;
            rectLeft.anchoredPosition = RectTransform.anchoredPosition;
            rectLeft.localScale = RectTransform.localScale;
            trailLeft.ImgFill = mask;
            // Only the left flame reports completion, and AddOnce makes OnBurnedDown run at most
            // once.
            trailLeft.OnComplete.AddOnce(OnBurnedDown);
            var trailRight = Instantiate(prefab).GetComponent<Carddeck.FlameAnimation>();
            trailRight.transform.SetParent(RectTransform.parent, false);
            var rectRight = (RectTransform)trailRight.transform;
            rectRight.anchorMin = RectTransform.anchorMin;
            rectRight.anchorMax = RectTransform.anchorMax;
            rectRight.pivot = RectTransform.pivot;
            rectRight.anchoredPosition = RectTransform.anchoredPosition;
            // A negative x scale mirrors the right flame.
            rectRight.localScale = new Vector3(RectTransform.localScale.x * -1f, RectTransform.localScale.y);
        }

        private void OnBurnedDown()
        {
            // Removes the Image and Mask added by BurnDown before listeners are told the burn is
            // finished.
            Destroy(gameObject.GetComponent<Image>());
            Destroy(gameObject.GetComponent<Mask>());
            OnBurnDownComplete.Dispatch(this);
        }
    }
}
