// Stand-in for DOTween's static DOTween class and its tween manager: keeps the running tweens and
// advances them once per engine frame (UnityEngine.StandIn.Player.Frame, by Time.deltaTime).
// Errors thrown by callbacks are logged and the tween goes on; a tween whose value setting fails is
// logged and dropped, as DOTween's safe mode does.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Core.Enums;
using UnityEngine;
using UnityEngine.StandIn;

namespace DG.Tweening
{
    public enum LogBehaviour
    {
        ErrorsOnly
    }

    /// <summary>Returned by DOTween.Init, to set capacities.</summary>
    public interface IDOTweenInit
    {
        IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity);
    }

    public static class DOTween
    {
        private sealed class InitSettings : IDOTweenInit
        {
            public IDOTweenInit SetCapacity(int tweenersCapacity, int sequencesCapacity)
            {
                return this;
            }
        }

        private static readonly List<Tween> Active = new List<Tween>();

        /// <summary>Accepted for compatibility; tweens are always recycled-free and run in safe mode.</summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            return new InitSettings();
        }

        /// <summary>A new empty Sequence, playing from the next frame.</summary>
        public static Sequence Sequence()
        {
            return Add(new Sequence());
        }

        /// <summary>Tweens a float through a getter and a setter.</summary>
        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Add(new ValueTweener<float>(null, getter, setter, start => p => start + (endValue - start) * p, duration));
        }

        /// <summary>Kills every running tween; returns how many.</summary>
        public static int KillAll(bool complete = false)
        {
            int count = 0;
            foreach (Tween t in Active.ToArray())
            {
                if (t.isActive)
                {
                    Kill(t, complete);
                    count++;
                }
            }
            return count;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            Active.Add(t);
            // Subscribing again each time keeps the tweens ticking after the engine loop was reset.
            Player.Frame -= Update;
            Player.Frame += Update;
            return t;
        }

        /// <summary>Takes a tween out of the manager so a Sequence owns it; false if it cannot be.</summary>
        internal static bool Adopt(Tween t)
        {
            if (t == null || !t.isActive || t.isSequenced)
            {
                return false;
            }
            Active.Remove(t);
            t.isSequenced = true;
            t.elapsed = 0f;
            return true;
        }

        internal static void Kill(Tween t, bool complete)
        {
            if (!t.isActive)
            {
                return;
            }
            if (complete)
            {
                Complete(t, true);
            }
            t.isActive = false;
            t.isPlaying = false;
            Sequence s = t as Sequence;
            if (s != null)
            {
                s.KillChildren();
            }
            Active.Remove(t);
        }

        /// <summary>Jumps a standalone tween to its end; callbacks only if asked. Endless loops stay.</summary>
        internal static bool Complete(Tween t, bool withCallbacks)
        {
            if (!t.isActive || t.isSequenced || t.loops < 0 || t.completed)
            {
                return false;
            }
            t.elapsed = t.FullDuration;
            t.Evaluate(t.FullDuration, withCallbacks ? UpdateMode.Update : UpdateMode.Goto);
            t.completed = true;
            t.isPlaying = false;
            if (t.autoKill)
            {
                Kill(t, false);
            }
            return true;
        }

        internal static void Restart(Tween t, bool includeDelay)
        {
            if (!t.isActive || t.isSequenced)
            {
                return;
            }
            t.Rewind();
            t.elapsed = includeDelay ? 0f : t.delay;
            t.isPlaying = true;
        }

        /// <summary>Standalone tweens whose target is the given object.</summary>
        internal static List<Tween> ByTarget(object target)
        {
            List<Tween> found = new List<Tween>();
            if (target == null)
            {
                // No target (e.g. a component already gone) matches nothing, not the targetless sequences.
                return found;
            }
            foreach (Tween t in Active)
            {
                if (t.isActive && ReferenceEquals(t.target, target))
                {
                    found.Add(t);
                }
            }
            return found;
        }

        internal static void Invoke(TweenCallback callback)
        {
            if (callback == null)
            {
                return;
            }
            try
            {
                callback();
            }
            catch (Exception e)
            {
                Debug.LogError("DOTween callback error: " + e);
            }
        }

        private static void Update()
        {
            float deltaTime = Time.deltaTime;
            foreach (Tween t in Active.ToArray())
            {
                if (!t.isActive)
                {
                    continue;
                }
                if (t.TargetDestroyed)
                {
                    Kill(t, false);
                    continue;
                }
                if (!t.isPlaying)
                {
                    continue;
                }
                t.elapsed = Math.Min(t.elapsed + deltaTime, t.FullDuration);
                try
                {
                    t.Evaluate(t.elapsed, UpdateMode.Update);
                }
                catch (Exception e)
                {
                    // Safe mode: a tween whose target fails is dropped, the others go on.
                    Debug.LogError("DOTween: tween dropped after an error: " + e);
                    Kill(t, false);
                    continue;
                }
                if (t.completed && t.isActive)
                {
                    t.isPlaying = false;
                    if (t.autoKill)
                    {
                        Kill(t, false);
                    }
                }
            }
            if (Active.Count == 0)
            {
                Player.Frame -= Update;
            }
        }
    }
}
