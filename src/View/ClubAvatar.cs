/*
 * Draws a club logo in one of two modes. The first shows a single sprite on the ground image with
 * its aspect kept. The second is a standard logo built from three sprites found by logo type id:
 * ground tinted with the secondary color, pattern tinted with the primary color, and an untinted
 * shadow. Reset hides and clears all three images, and every click dispatches OnClick.
 */
using ELVABEX.MVCS.Controller;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class ClubAvatar : ViewWidget, IPointerClickHandler
    {
        [Inject]
        public IAssetManager AssetManager { get; set; }

        public Signal OnClick = new Signal();

        [SerializeField]
        private Image _imgGround;
        [SerializeField]
        private Image _imgPattern;
        [SerializeField]
        private Image _imgShadow;

        public void SetAvatar(Sprite avatar)
        {
            // Pattern and shadow belong only to the standard logo; hiding them stops a previous
            // standard logo from covering the sprite.
            _imgPattern.enabled = false;
            _imgShadow.enabled = false;

            _imgGround.preserveAspect = true;
            _imgGround.color = ViewGlobals.ColorWhite;
            _imgGround.sprite = avatar;
            _imgGround.enabled = true;
        }

        public void SetAvatar(int logoTypeId, Color primaryColor, Color secondaryColor)
        {
            _imgGround.color = secondaryColor;
            // Standard sprites stretch to the rect. Example: logoTypeId 3 loads
            // "standard_logo_3_ground", "standard_logo_3_pattern" and "standard_logo_3_shadow".
            _imgGround.preserveAspect = false;
            _imgGround.sprite = AssetManager.GetSprite($"standard_logo_{logoTypeId}_ground");
            _imgGround.enabled = true;

            _imgPattern.sprite = AssetManager.GetSprite($"standard_logo_{logoTypeId}_pattern");
            _imgPattern.color = primaryColor;
            _imgPattern.enabled = true;


            _imgShadow.sprite = AssetManager.GetSprite($"standard_logo_{logoTypeId}_shadow");
            _imgShadow.enabled = true;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            // Dispatches even after Reset, when nothing is shown.
            OnClick.Dispatch();
        }

        public void Reset()
        {
            _imgGround.sprite = null;
            _imgGround.preserveAspect = true;
            _imgGround.enabled = false;

            _imgPattern.sprite = null;
            _imgPattern.enabled = false;
            
            _imgShadow.sprite = null;
            _imgShadow.enabled = false;
        }
    }
}
