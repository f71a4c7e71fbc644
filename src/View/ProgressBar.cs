using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A plain horizontal bar whose fill image shows a value from 0 to 1.
    /// </summary>
    public class ProgressBar : MonoBehaviour
    {
        [SerializeField]
        private Image _imgBar;

        /// <summary>
        /// Sets the filled part; values outside 0 to 1 are clamped.
        /// </summary>
        public void SetProgress(float progress)
        {
            _imgBar.fillAmount = Mathf.Clamp01(progress);
        }

        public void SetBarColor(Color color)
        {
            _imgBar.color = color;
        }
    }
}
