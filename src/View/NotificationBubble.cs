/*
 * A bubble that shows a count: a positive count punches the bubble in and makes it visible, and
 * zero or less shrinks and hides it.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using strange.extensions.signal.impl;
using ArabicSupport;

namespace ELVABEX.MVCS.View
{
    public class NotificationBubble : ViewWidget
    {
        [SerializeField]
        private Text _txtCount;

        public void SetCount(int count, float delay = 0f)
        {
            // Finishes any running tween on the bubble so the new one starts from a known state,
            // then resets it to full size.
            RectTransform.DOComplete();
            RectTransform.localScale = Vector3.one;

            if (count > 0)
            {
                _txtCount.text = count.ToString();
                // Alpha goes to 1 only when the punch starts, which is after the delay.
                RectTransform.DOPunchScale(Vector3.one * 1.1f, 1f, 10, 0.2f).SetDelay(delay).OnStart(ShowBubble);
            }
            else
            {
                // A zero or negative count shrinks over 0.8 seconds and then turns fully
                // transparent, while the old number stays in the text.
                RectTransform.DOScale(Vector3.zero, 0.8f * 1f).OnComplete(HideBubble);
            }
        }

        private void ShowBubble()
        {
            CanvasGroup.alpha = 1f;
        }

        private void HideBubble()
        {
            CanvasGroup.alpha = 0f;
        }
    }
}
