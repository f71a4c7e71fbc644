/*
 * Banner showing one promotion text, hidden through its canvas group alpha when the text is null
 * or empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class ShopPromotionBanner : ViewWidget
    {
        #region private vars

        #pragma warning disable 649
        
        [SerializeField]
        private Text _txtPromo;
        
        #pragma warning restore 649

        #endregion
        
        #region public methods

        public void SetText(string txt)
        {
            CanvasGroup.alpha = string.IsNullOrEmpty(txt) ? 0f : 1f;
            _txtPromo.text = txt;
        }

        #endregion
    }
}
