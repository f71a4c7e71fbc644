/*
 * Button that shrinks to 95% over 0.1 s on press and springs back to full size over 0.3 s with an
 * elastic ease on release, only while interactable. Each new tween first completes any running
 * tween on the transform, and destroying the button completes any pending one.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Core.Enums;
using UnityEngine.EventSystems;

namespace ELVABEX.MVCS.View.Elements
{
    public class BouncyButton : Button
    {
        protected override void OnDestroy()
        {
            // DOComplete jumps running tweens to their end, so no tween keeps targeting a
            // destroyed transform.
            transform.DOComplete();
            base.OnDestroy();
        }

        public override void OnPointerDown(PointerEventData eventData)
        {
            base.OnPointerDown(eventData);
            if (interactable)
            {
                // Completing first avoids two scale tweens fighting when press and release come
                // quickly.
                transform.DOComplete();
                transform.DOScale(new Vector3(0.95f, 0.95f), 0.1f);
            }
        }

        public override void OnPointerUp(PointerEventData eventData)
        {
            base.OnPointerUp(eventData);
            if (interactable)
            {
                transform.DOComplete();
                transform.DOScale(new Vector3(1f, 1f), 0.3f).SetEase(Ease.OutElastic, 1.2f);
            }
        }
    }
}
