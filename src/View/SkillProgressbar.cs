using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    /// <summary>
    /// A two-tone skill bar within one level from Min to Max: the front part shows this week's value,
    /// the back part last week's.
    /// </summary>
    public class SkillProgressbar : MonoBehaviour
    {
        [SerializeField]
        private Image _imgCurrent;

        [SerializeField]
        private Image _imgPrevious;

        [SerializeField]
        private Text _txtValue;

        public int Min { get; set; }

        public int Max { get; set; }

        public float Current { get; set; }

        public float Previous { get; set; }

        public Color ColorCurrent { get; set; }

        public Color ColorPrevious { get; set; }

        /// <summary>
        /// Applies the values and colours to the bar; call it after setting them.
        /// </summary>
        public void Calculate()
        {
            // With Min equal to Max (level 100) the bar is full.
            float range = Max - Min;
            _imgCurrent.fillAmount = range > 0 ? Mathf.Clamp01((Current - Min) / range) : 1f;
            _imgPrevious.fillAmount = range > 0 ? Mathf.Clamp01((Previous - Min) / range) : 1f;
            _imgCurrent.color = ColorCurrent;
            _imgPrevious.color = ColorPrevious;
            _txtValue.text = Mathf.FloorToInt(Current).ToString();
        }
    }
}
