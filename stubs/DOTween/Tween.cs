// Stand-in for DOTween's Tween, Tweener and Sequence: small working tweens driven by the engine
// stand-in's frame loop. A tween waits for its delay, then moves its value over its duration with
// its ease, for its loops, and fires OnStart / OnComplete. A Sequence runs its children on one
// timeline (Append, Join, Insert, intervals).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Easing;
using DG.Tweening.Core.Enums;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear,
        OutSine,
        InOutSine,
        OutQuad,
        InOutQuad,
        OutCubic,
        OutBack,
        OutElastic
    }

    public enum LoopType
    {
        Restart,
        Yoyo,
        Incremental
    }

    public enum RotateMode
    {
        Fast,
        FastBeyond360
    }

    /// <summary>Base of every tween: timing, loops, ease, callbacks and play state.</summary>
    public abstract class Tween
    {
        internal object target;
        internal float delay;
        internal float duration;
        internal int loops = 1;
        internal LoopType loopType = LoopType.Restart;
        internal Ease ease = Ease.OutQuad;
        internal float overshoot = EaseManager.DefaultOvershoot;
        internal bool autoKill = true;
        internal TweenCallback onStart;
        internal TweenCallback onComplete;

        internal bool isActive = true;     // false once killed
        internal bool isPlaying = true;
        internal bool isSequenced;         // owned by a Sequence, not by the manager
        internal bool started;             // start values taken
        internal bool onStartFired;
        internal bool completed;
        internal float elapsed;            // playing time, delay included (standalone tweens)

        /// <summary>Delay plus all loops; infinite for endless loops.</summary>
        internal float FullDuration
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        /// <summary>True if the tween's target is an engine object that has been destroyed.</summary>
        internal bool TargetDestroyed
        {
            get
            {
                UnityEngine.Object engineObject = target as UnityEngine.Object;
                return !ReferenceEquals(engineObject, null) && engineObject == null;
            }
        }

        /// <summary>Takes the start values (tweeners) when the tween first passes its delay.</summary>
        internal abstract void Startup();

        /// <summary>Shows the tween at loop <paramref name="loopIndex"/>, eased progress <paramref name="eased"/>.</summary>
        internal abstract void Apply(int loopIndex, float eased, UpdateMode mode);

        /// <summary>Puts the tween back at its start (used by Restart and looping sequences).</summary>
        internal abstract void Rewind();

        /// <summary>Shows the tween at local time <paramref name="time"/> (delay included).</summary>
        internal void Evaluate(float time, UpdateMode mode)
        {
            if (!isActive || time < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            if (!onStartFired)
            {
                onStartFired = true;
                if (mode == UpdateMode.Update)
                {
                    DOTween.Invoke(onStart);
                }
            }

            float inner = time - delay;
            bool isEnd = loops >= 0 && inner >= duration * loops;
            int loopIndex;
            float position;
            if (isEnd)
            {
                loopIndex = Math.Max(loops - 1, 0);
                position = duration;
            }
            else if (duration <= 0f)
            {
                loopIndex = 0;
                position = 0f;
            }
            else
            {
                loopIndex = (int)Math.Floor(inner / duration);
                position = inner - loopIndex * duration;
            }

            float normalized = duration > 0f ? position / duration : 1f;
            if (loopType == LoopType.Yoyo && loopIndex % 2 == 1)
            {
                normalized = 1f - normalized;
            }
            Apply(loopIndex, EaseManager.Evaluate(ease, normalized, overshoot), mode);

            if (isEnd && !completed && isActive)
            {
                completed = true;
                if (mode == UpdateMode.Update)
                {
                    DOTween.Invoke(onComplete);
                }
            }
        }
    }

    /// <summary>A tween of one value.</summary>
    public abstract class Tweener : Tween
    {
    }

    /// <summary>Tweener of a value of type T read by a getter and written by a setter.</summary>
    internal sealed class ValueTweener<T> : Tweener
    {
        private readonly DOGetter<T> _getter;
        private readonly DOSetter<T> _setter;
        private readonly Func<T, Func<float, T>> _makeCurve;
        private Func<float, T> _curve;

        /// <param name="makeCurve">Given the start value, gives the value at progress p
        /// (p = 0 start, 1 end; p = n + t on the n-th incremental loop).</param>
        internal ValueTweener(object target, DOGetter<T> getter, DOSetter<T> setter, Func<T, Func<float, T>> makeCurve, float duration)
        {
            this.target = target;
            _getter = getter;
            _setter = setter;
            _makeCurve = makeCurve;
            this.duration = duration;
        }

        internal override void Startup()
        {
            if (TargetDestroyed)
            {
                return;
            }
            _curve = _makeCurve(_getter());
        }

        internal override void Apply(int loopIndex, float eased, UpdateMode mode)
        {
            if (_curve == null || TargetDestroyed)
            {
                return;
            }
            float progress = loopType == LoopType.Incremental ? loopIndex + eased : eased;
            _setter(_curve(progress));
        }

        internal override void Rewind()
        {
            completed = false;
            if (started && _curve != null && !TargetDestroyed)
            {
                _setter(_curve(0f));
            }
        }
    }

    /// <summary>Tweens placed on one timeline.</summary>
    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            internal Tween Tween;
            internal float Position;
        }

        private readonly List<Item> _items = new List<Item>();
        private float _lastPosition;
        private int _lastLoopIndex;

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        /// <summary>Adds the tween at the end of the sequence.</summary>
        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        /// <summary>Adds the tween at the position of the last tween added.</summary>
        public Sequence Join(Tween t)
        {
            return Insert(_lastPosition, t);
        }

        /// <summary>Adds the tween at the given time.</summary>
        public Sequence Insert(float atPosition, Tween t)
        {
            if (!DOTween.Adopt(t))
            {
                return this;
            }
            _items.Add(new Item { Tween = t, Position = atPosition });
            _lastPosition = atPosition;
            duration = Math.Max(duration, atPosition + t.FullDuration);
            return this;
        }

        /// <summary>Adds an empty interval at the end.</summary>
        public Sequence AppendInterval(float interval)
        {
            _lastPosition = duration;
            duration += interval;
            return this;
        }

        /// <summary>Adds an empty interval at the start, moving everything later.</summary>
        public Sequence PrependInterval(float interval)
        {
            foreach (Item item in _items)
            {
                item.Position += interval;
            }
            _lastPosition += interval;
            duration += interval;
            return this;
        }

        internal override void Startup()
        {
        }

        internal override void Apply(int loopIndex, float eased, UpdateMode mode)
        {
            if (loopIndex != _lastLoopIndex)
            {
                _lastLoopIndex = loopIndex;
                RewindChildren();
            }
            float time = eased * duration;
            for (int i = 0; i < _items.Count && isActive; i++)
            {
                Item item = _items[i];
                float local = time - item.Position;
                if (local < 0f)
                {
                    continue;
                }
                item.Tween.Evaluate(Math.Min(local, item.Tween.FullDuration), mode);
            }
        }

        internal override void Rewind()
        {
            completed = false;
            _lastLoopIndex = 0;
            RewindChildren();
        }

        private void RewindChildren()
        {
            for (int i = _items.Count - 1; i >= 0; i--)
            {
                _items[i].Tween.Rewind();
            }
        }

        internal void KillChildren()
        {
            foreach (Item item in _items)
            {
                item.Tween.isActive = false;
                Sequence inner = item.Tween as Sequence;
                if (inner != null)
                {
                    inner.KillChildren();
                }
            }
        }
    }
}
