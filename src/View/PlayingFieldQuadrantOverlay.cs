/*
 * Tints, shows and hides coloured images over the field quadrants, and forwards a click on any of
 * them as a single OnQuadrantClicked signal. Images are matched by the name "Img" followed by the
 * quadrant enum's name. Click handlers are subscribed in Start and unsubscribed in OnDestroy.
 */
using ELVABEX.Components;
using ELVABEX.MVCS.Model;
using strange.extensions.signal.impl;
using UnityEngine;
using Image = UnityEngine.UI.Image;

namespace ELVABEX.MVCS.View
{
    public class PlayingFieldQuadrantOverlay : ViewWidget
    {
        public Signal OnQuadrantClicked = new Signal();

        #region PUBLIC METHODS

        protected override void Start()
        {
            base.Start();

            for (var i = 0; i < _imgOverlays.Length; i++)
            {
                var clickHandler = _imgOverlays[i].GetComponent<LineupClickHandler>();
                if (clickHandler != null)
                {
                    clickHandler.OnQuadrantClicked.AddListener(OnPointerClick);
                }
            }
        }

        protected override void OnDestroy()
        {
            for (var i = 0; i < _imgOverlays.Length; i++)
            {
                var clickHandler = _imgOverlays[i].GetComponent<LineupClickHandler>();
                if (clickHandler != null)
                {
                    clickHandler.OnQuadrantClicked.RemoveListener(OnPointerClick);
                }
            }
            base.OnDestroy();
        }

        /// <summary>
        /// Visibility is expressed only through alpha: 0.5 when shown and 0 when hidden. The image
        /// stays enabled, and its RGB values are kept.
        /// </summary>
        public void SwitchQuadrantOverlay(PlayingFieldWidget.QuadrantIdentifier quadrant, bool show = false)
        {
            for (var i = 0; i < _imgOverlays.Length; i++)
            {
                var img = _imgOverlays[i];

                if (img.name == "Img" + quadrant)
                {
                    Color color = img.color;
                    if (show == false)
                    {
                        color.a = 0.0f;
                    }
                    else
                    {
                        color.a = 0.5f;
                    }
                    img.color = color;
                    break;
                }
            }
        }

        /// <summary>
        /// The image's current alpha is kept, so dyeing does not change visibility. A hidden
        /// quadrant dyed red stays invisible until SwitchQuadrantOverlay shows it at alpha 0.5.
        /// </summary>
        public void DyeQuadrantOverlay(PlayingFieldWidget.QuadrantIdentifier quadrant, Color color)
        {
            for (var i = 0; i < _imgOverlays.Length; i++)
            {
                var img = _imgOverlays[i];

                if (img.name == "Img" + quadrant)
                {
                    var alpha = img.color.a;
                    color.a = alpha;
                    img.color = color;
                    break;
                }
            }
        }

        /// <summary>
        /// The clicked object is dropped, so listeners cannot tell which quadrant was clicked.
        /// </summary>
        private void OnPointerClick(GameObject gameObject)
        {
            OnQuadrantClicked.Dispatch();
        }

        #endregion

        #region INSPECTOR PROPERTIES

        /// <summary> 
        /// Overlays used for showing a specific area color in a field quadrant. Quadrant 1 is the
        /// first overlay in the inspector.
        /// </summary>
        [SerializeField]
        private Image[] _imgOverlays = null;

        #endregion
    }
}
