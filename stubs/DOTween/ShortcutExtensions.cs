// Stand-in for DOTween's shortcut extensions (ShortcutExtensions and the UI module): tweens of
// engine component values, with the component as the tween's target (for DOComplete / DOKill).
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // ---- Component: control of the tweens whose target is this component ----

        /// <summary>Completes this target's tweens (callbacks only if asked); returns how many.</summary>
        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            int count = 0;
            foreach (Tween t in DOTween.ByTarget(target))
            {
                if (DOTween.Complete(t, withCallbacks))
                {
                    count++;
                }
            }
            return count;
        }

        /// <summary>Kills this target's tweens; returns how many.</summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in DOTween.ByTarget(target))
            {
                DOTween.Kill(t, complete);
                count++;
            }
            return count;
        }

        // ---- Transform ----

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v,
                start => p => LerpUnclamped(start, endValue, p), duration));
        }

        /// <summary>Shakes the scale around its start by up to <paramref name="punch"/>, back to the start.</summary>
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, () => target.localScale, v => target.localScale = v,
                start => p => Add(start, punch, Punch(p, vibrato, elasticity)), duration));
        }

        /// <summary>Rotates by Euler angles; with FastBeyond360 the full way, beyond 360 degrees.</summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new ValueTweener<Vector3>(target, () => target.eulerAngles, v => target.eulerAngles = v,
                start => p => LerpUnclamped(start, endValue, p), duration));
        }

        // ---- RectTransform ----

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(new ValueTweener<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v,
                start => p => Snap(LerpUnclamped(start, endValue, p), snapping), duration));
        }

        /// <summary>Shakes the anchored position around its start by up to <paramref name="punch"/>, back to the start.</summary>
        public static Tweener DOPunchAnchorPos(this RectTransform target, Vector2 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            return DOTween.Add(new ValueTweener<Vector2>(target, () => target.anchoredPosition, v => target.anchoredPosition = v,
                start => p =>
                {
                    float f = Punch(p, vibrato, elasticity);
                    return new Vector2(start.x + punch.x * f, start.y + punch.y * f);
                }, duration));
        }

        // ---- CanvasGroup and UI graphics ----

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(target, () => target.alpha, a => target.alpha = a,
                start => p => start + (endValue - start) * p, duration));
        }

        /// <summary>Fades the graphic's colour alpha (Image, Text).</summary>
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<float>(target, () => target.color.a,
                a =>
                {
                    Color c = target.color;
                    c.a = a;
                    target.color = c;
                },
                start => p => start + (endValue - start) * p, duration));
        }

        /// <summary>Tweens the graphic's colour (Image, Text).</summary>
        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(new ValueTweener<Color>(target, () => target.color, c => target.color = c,
                start => p => new Color(
                    start.r + (endValue.r - start.r) * p,
                    start.g + (endValue.g - start.g) * p,
                    start.b + (endValue.b - start.b) * p,
                    start.a + (endValue.a - start.a) * p), duration));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Max(0f, Math.Min(1f, endValue));
            return DOTween.Add(new ValueTweener<float>(target, () => target.fillAmount, a => target.fillAmount = a,
                start => p => start + (endValue - start) * p, duration));
        }

        // ---- helpers ----

        private static Vector3 LerpUnclamped(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p, a.z + (b.z - a.z) * p);
        }

        private static Vector2 LerpUnclamped(Vector2 a, Vector2 b, float p)
        {
            return new Vector2(a.x + (b.x - a.x) * p, a.y + (b.y - a.y) * p);
        }

        private static Vector3 Add(Vector3 start, Vector3 offset, float f)
        {
            return new Vector3(start.x + offset.x * f, start.y + offset.y * f, start.z + offset.z * f);
        }

        private static Vector2 Snap(Vector2 v, bool snapping)
        {
            return snapping ? new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y)) : v;
        }

        /// <summary>
        /// Punch factor at progress p in [0, 1]: <paramref name="vibrato"/> half-swings (at least one)
        /// that die away towards the end; swings back past the start are scaled by elasticity.
        /// Starts and ends at 0.
        /// </summary>
        private static float Punch(float p, int vibrato, float elasticity)
        {
            if (p <= 0f || p >= 1f)
            {
                return 0f;
            }
            int swings = Math.Max(1, vibrato);
            double f = Math.Sin(Math.PI * swings * p);
            if (swings > 1)
            {
                f *= 1 - p;
            }
            if (f < 0)
            {
                f *= Math.Max(0f, Math.Min(1f, elasticity));
            }
            return (float)f;
        }
    }
}
