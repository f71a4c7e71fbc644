/*
 * Displays loading progress as a bar and a percentage text, starting at zero.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class PreloaderView : ScreenView
    {
        [SerializeField] private ProgressBar _progressBar;
        [SerializeField] private Text _txtProgress;

        protected override void Start()
        {
            base.Start();

            SetProgress(0f);
        }

        public void SetProgress(float progress)
        {
            _progressBar.SetProgress(progress);
            // Expects a fraction from 0 to 1; 0.456 scales to 45.6 and shows as "46 %".
            _txtProgress.text = (progress * 100f).ToString("##0") + " %";
        }
    }
}
