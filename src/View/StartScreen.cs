/*
 * Spins a ball image endlessly with DOTween and kills its tweens on destroy.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View
{
    public class StartScreen : Screen
    {
        [SerializeField] private Image _imgBall;

        protected override void Start()
        {
            base.Start();

            // Two full turns per 3 s loop with ease in and out after a 0.5 s delay; -1 repeats
            // forever.
            _imgBall.rectTransform.DORotate(new Vector3(0, 0, -720), 3f, RotateMode.FastBeyond360).SetEase(Ease.InOutQuad).SetDelay(0.5f).SetLoops(-1);
        }

        protected override void OnDestroy()
        {
            _imgBall.rectTransform.DOKill();

            base.OnDestroy();
        }
    }
}
