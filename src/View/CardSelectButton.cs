/*
 * Button that dispatches OnClicked only while enabled. Enable and Disable set a green or default
 * background and save color and state as a backup. Blink turns the background red and blocks
 * clicks, then restores the saved backup one second later.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using JetBrains.Annotations;
using UnityEngine.Serialization;

namespace ELVABEX.MVCS.View
{
    public class CardSelectButton : ViewWidget
    {
        public Signal OnClicked = new Signal();

        [FormerlySerializedAs ("ImgBackground")]
        [SerializeField]
        private Image _imgBackground;

        /// <summary>
        /// _enabled starts false, so clicks are ignored until Enable; the backup fields hold what
        /// Enable or Disable last set, which is what Blink reverts to.
        /// </summary>
        private bool _enabled;
        private Color _backupColor;
        private bool _backupState;

        public void Enable()
        {
            if (_imgBackground != null) {
                _imgBackground.color = _backupColor = ViewGlobals.ColorGreenBright;
            }
            _backupState = _enabled = true;
        }

        public void Disable()
        {
            if (_imgBackground != null)
            {
                _imgBackground.color = _backupColor = ViewGlobals.ColorTextDefault;
            }
            _backupState = _enabled = false;
        }

        public void OnButtonClick()
        {
            if (OnClicked != null && _enabled)
            {
                OnClicked.Dispatch();
            }
        }

        /// <summary>
        /// Called only by name through Invoke in Blink, so renaming it silently breaks Blink's
        /// restore.
        /// </summary>
        [UsedImplicitly]
        private void RestoreFromBackup()
        {
            _imgBackground.color = _backupColor;
            _enabled = _backupState;
        }

        public void Blink()
        {            
            _imgBackground.color = ViewGlobals.ColorRed;
            _enabled = false;
            // Two Blinks within a second schedule two restores, and both restore the same backup.
            Invoke("RestoreFromBackup", 1f);
        }        
    }
}
