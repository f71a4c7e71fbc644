/*
 * Shows, hides and fills text labels placed in the middle of the field quadrants. Every method
 * looks up the label whose object name is "Txt" followed by the quadrant enum's name, so the
 * overlays must be named that way. A quadrant without a matching label is silently ignored.
 */
using ELVABEX.MVCS.Model;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class PlayingFieldNumberOverlay : ViewWidget
    {
        #region PUBLIC METHODS

        /// <summary>
        /// When show is omitted it defaults to false, so the call hides the label. Only the first
        /// matching label is changed.
        /// </summary>
        public void SwitchNumberOverlay(PlayingFieldWidget.QuadrantIdentifier quadrant, bool show = false)
        {
            for (var i = 0; i < _txtOverlays.Length; i++)
            {
                var txt = _txtOverlays[i].GetComponent<Text>();

                if (txt.name == ("Txt" + quadrant))
                {
                    txt.enabled = show;
                    break;
                }
            }
        }

        /// <summary>
        /// Reports whether the quadrant's label is enabled, and returns false when no label
        /// matches.
        /// </summary>
        public bool GetStatusOfOverlay(PlayingFieldWidget.QuadrantIdentifier quadrant)
        {
            for (var i = 0; i < _txtOverlays.Length; i++)
            {
                var txt = _txtOverlays[i].GetComponent<Text>();

                if (txt.name == ("Txt" + quadrant))
                {
                    return txt.enabled;
                }
            }
            return false;
        }

        /// <summary>
        /// The text is set even while the label is hidden, so it is ready when SwitchNumberOverlay
        /// shows it.
        /// </summary>
        public void SetValueInNumberOverlay(PlayingFieldWidget.QuadrantIdentifier quadrant, string value)
        {
            for (var i = 0; i < _txtOverlays.Length; i++)
            {
                var txt = _txtOverlays[i].GetComponent<Text>();

                if (txt.name == ("Txt" + quadrant))
                {
                    txt.text = value;
                    break;
                }
            }
        }

        #endregion

        #region INSPECTOR PROPERTIES

        /// <summary> 
        /// Overlays used for showing a specific number in the center of a field quadrant. 
        /// </summary>
        [SerializeField]
        private GameObject[] _txtOverlays = null;
        #endregion
    }
}
