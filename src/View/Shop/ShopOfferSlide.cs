/*
 * Base class for one carousel slide: each subclass fills itself from an offer entity in SetData
 * and uses the shared helpers to set the title and show or hide the promotion banner, with asset
 * and localisation services injected for that work.
 */
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public abstract class ShopOfferSlide : ViewWidget
    {
        #region private vars

        #pragma warning disable 649
        
        [SerializeField]
        private ShopPromotionBanner _promoBanner;

        [SerializeField]
        private Text _txtName;

        #pragma warning restore 649
        
        #endregion
        
        #region IWantToKnow

        [Inject]
        public IAssetManager AssetManager { get; set; }
        
        [Inject]
        public GameLoca Loca { get; set; }

        #endregion

        #region public methods

        public abstract void SetData(Entity offer);

        #endregion
        
        #region private methods

        protected void SetTitle(string title)
        {
            _txtName.text = title;
        }

        /// <summary>
        /// Hiding only sets alpha to 0 and keeps the old text; showing with null or empty text
        /// keeps whatever text the banner had before.
        /// </summary>
        protected void ShowPromoBanner(bool show, string text = null)
        {
            _promoBanner.CanvasGroup.alpha = show ? 1f : 0f;
            
            if (show && !string.IsNullOrEmpty(text))
            {
                _promoBanner.SetText(text);
            }
        }

        #endregion
    }
}
