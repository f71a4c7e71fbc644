/*
 * A screen overlay with a spinning loading icon: StartLoading begins an endless rotation, and
 * StopLoading halts it and resets the angle.
 */
using DG.Tweening;
using ELVABEX.MVCS.Controller;
using ELVABEX.Tools;
using strange.extensions.pool.api;
using UnityEngine;
using UnityEngine.UI;

namespace ELVABEX.MVCS.View.Elements
{
    public class LoadingOverlay : ScreenView
    {
        [SerializeField] private Image _imgLoadingIcon;

        private static readonly Vector3 RotationAdd = new Vector3(0f, 0f, 180f);

        public void StartLoading()
        {
            // After a one-second delay, each loop turns the icon another 180 degrees around z over
            // one second, and −1 with incremental loops keeps it going forever.
            _imgLoadingIcon.rectTransform.DORotate(RotationAdd, 1f, RotateMode.FastBeyond360).SetDelay(1f).SetEase(Ease.OutSine).SetLoops(-1, LoopType.Incremental);
        }

        public void StopLoading()
        {
            // The tween is killed before the angle is reset so it cannot overwrite the reset.
            _imgLoadingIcon.rectTransform.DOKill();
            // A zero angle gives the unrotated orientation whatever the axis.
            _imgLoadingIcon.rectTransform.rotation = Quaternion.AngleAxis(0f, ValueConstants.Forward);
        }
    }
}
