/*
 * Labeled toggle for picking a stack, exposing its Toggle so other code can react to selection.
 * SetText sets the label and shows the promo image only when isPromo is true, which defaults to
 * false.
 */
using DG.Tweening;
using ELVABEX.MVCS.Controller;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Shop
{
    public class StackSelectionButton : ViewWidget
    {
        [SerializeField]
        private Image _imgPromo;

        [SerializeField]
        private Toggle _toogleComponent;

        [SerializeField]
        private Text _txtLabel;

        public Toggle ToogleComponent
        {
            get
            {
                return _toogleComponent;
            }
        }

        public void SetText(string label, bool isPromo = false)
        {
            _txtLabel.text = label;
            _imgPromo.enabled = isPromo;
        }
    }
}
