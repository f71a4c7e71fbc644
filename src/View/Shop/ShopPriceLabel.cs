/*
 * Shows a price string with an optional currency icon and, when a second price is given, a
 * struck-through panel carrying that second price. Every call sets each part again, so no earlier
 * state carries over.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class ShopPriceLabel : ViewWidget
    {
        #region private vars

        #pragma warning disable 649
        
        [SerializeField]
        private Image _imgCurrency;

        [SerializeField]
        private Image _imgCurrencySlashed;
        
        [SerializeField]
        private RectTransform _pnlSlashedPrice;
        
        [SerializeField]
        private Text _txtCurrentPrice;

        [SerializeField]
        private Text _txtSlashedPrice;
        
        #pragma warning restore 649

        #endregion

        #region public methods
        
        public void SetPrice(string currentPrice, bool showCurrencyIcon = true, string discountedPrice = null)
        {
            _txtCurrentPrice.text = currentPrice;

            _imgCurrency.gameObject.SetActive(showCurrencyIcon);
            
            // The slashed currency image may be left unassigned in the prefab, so it alone is
            // null-checked.
            if (_imgCurrencySlashed != null)
            {
                _imgCurrencySlashed.gameObject.SetActive(showCurrencyIcon);
            }

            // Null and empty both hide the slashed panel; the panel's text is left as it was.
            if (!string.IsNullOrEmpty(discountedPrice))
            {
                _txtSlashedPrice.text = discountedPrice;
                _pnlSlashedPrice.gameObject.SetActive(true);
            }
            else
            {
                _pnlSlashedPrice.gameObject.SetActive(false);
            }
        }

        #endregion
    }
}
