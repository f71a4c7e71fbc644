using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A bar for a player state from 0 to 100 (form, freshness, stamina) with its value as text and
    /// an optional tendency arrow.
    /// </summary>
    public class Progressbar3D : MonoBehaviour
    {
        [SerializeField]
        private Image _imgBar;

        [SerializeField]
        private Image _imgTendency;

        [SerializeField]
        private Text _txtValue;

        public float Current { get; set; }

        /// <summary>
        /// Whether the tendency arrow is shown at all.
        /// </summary>
        public bool Tendency { get; set; }

        /// <summary>
        /// Positive points the arrow up, negative down, zero sideways.
        /// </summary>
        public int TendencyValue { get; set; }

        /// <summary>
        /// Applies Current, Tendency and TendencyValue to the bar; call it after setting them.
        /// </summary>
        public void Calculate()
        {
            float value = Mathf.Clamp(Current, 0f, 100f);
            _imgBar.fillAmount = value / 100f;
            _txtValue.text = value.ToString("0");

            _imgTendency.gameObject.SetActive(Tendency);
            if (Tendency)
            {
                float angle = TendencyValue > 0 ? 90f : TendencyValue < 0 ? -90f : 0f;
                _imgTendency.rectTransform.localEulerAngles = new Vector3(0, 0, angle);
            }
        }
    }
}
