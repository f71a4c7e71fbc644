using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A player's avatar: the face over a jersey tinted in two club colours.
    /// </summary>
    public class PlayerPortrait : ViewWidget
    {
        [SerializeField]
        private Image _imgFace;

        [SerializeField]
        private Image _imgJerseyPrimary;

        [SerializeField]
        private Image _imgJerseySecondary;

        /// <summary>
        /// Shows the face; null hides it.
        /// </summary>
        public void SetFace(Sprite face)
        {
            _imgFace.sprite = face;
            _imgFace.enabled = face != null;
        }

        /// <summary>
        /// Tints the jersey; a null pattern keeps the current pattern sprite.
        /// </summary>
        public void SetJersey(Sprite pattern, Color primary, Color secondary)
        {
            if (pattern != null)
            {
                _imgJerseySecondary.sprite = pattern;
            }

            _imgJerseyPrimary.color = primary;
            _imgJerseySecondary.color = secondary;
        }
    }
}
