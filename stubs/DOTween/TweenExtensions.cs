// Stand-in for DOTween's TweenSettingsExtensions and TweenExtensions: settings and callbacks set on
// a tween after it is made (they still apply, as it starts on the next frame), and control calls.
// Complete() and Complete(false) jump to the end without firing callbacks; Complete(true) fires them.
namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease, float overshoot) where T : Tween
        {
            t.ease = ease;
            t.overshoot = overshoot;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>-1 loops forever.</summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops == 0 ? 1 : loops;
            t.loopType = loopType;
            return t;
        }

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        /// <summary>Fired once, when the tween first starts after its delay.</summary>
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onStart = action;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        /// <summary>Plays two tweens together: a new Sequence holding both from time 0.</summary>
        public static Sequence Join(this Tween t, Tween other)
        {
            return DOTween.Sequence().Insert(0f, t).Join(other);
        }
    }

    public static class TweenExtensions
    {
        public static void Complete(this Tween t)
        {
            Complete(t, false);
        }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            DOTween.Complete(t, withCallbacks);
        }

        public static void Pause(this Tween t)
        {
            t.isPlaying = false;
        }

        public static void Restart(this Tween t, bool includeDelay = true)
        {
            DOTween.Restart(t, includeDelay);
        }
    }
}
