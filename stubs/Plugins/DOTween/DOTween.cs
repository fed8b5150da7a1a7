// Stand-in for DOTween (DG.Tweening): tweens that run over real time on the engine's frame loop; delayed calls; kill by id or target.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    /// <summary>
    /// Only four of the library's many eases exist here, and Evaluate gives the OutQuad curve for
    /// any value it does not name.
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutSine, InOutCubic }
    /// <summary>
    /// Only two of the library's rotate modes exist here, and its axis-add modes are absent.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public class Tween
    {
        internal object target, id;
        internal float created = Time.time, duration, delay;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onStart, onComplete;
        internal Action begin;          // reads the start values when the tween starts
        internal Action<float> apply;   // writes the value for eased progress 0..1
        internal bool started, dead;

        public Tween SetId(object objectId) { id = objectId; return this; }
        public Tween SetDelay(float seconds) { delay = seconds; return this; }
        public Tween SetEase(Ease value) { ease = value; return this; }
        public Tween OnStart(TweenCallback action) { onStart = action; return this; }
        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        // Returns true when the tween has ended.
        internal bool Step(bool toEnd)
        {
            float elapsed = Time.time - created - delay;
            if (elapsed < 0 && !toEnd) return false;
            if (!started) { started = true; begin?.Invoke(); onStart?.Invoke(); }
            float p = toEnd || duration <= 0 ? 1 : Math.Min(1f, elapsed / duration);
            apply?.Invoke(Evaluate(ease, p));
            if (p < 1) return false;
            dead = true;
            onComplete?.Invoke();
            return true;
        }

        static float Evaluate(Ease e, float p)
        {
            switch (e)
            {
                case Ease.Linear: return p;
                case Ease.InOutSine: return (float)(-(Math.Cos(Math.PI * p) - 1) / 2);
                case Ease.InOutCubic: return p < 0.5f ? 4 * p * p * p : 1 - (float)Math.Pow(-2 * p + 2, 3) / 2;
                default: return p * (2 - p);
            }
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Host.OnFrame += Update;
            Host.OnReset += () => tweens.Clear();
        }

        internal static Tween Add(object target, float duration, Action begin, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, begin = begin, apply = apply };
            tweens.Add(t);
            return t;
        }

        static void Update()
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.dead) continue;
                // A tween whose object was destroyed ends silently.
                if (t.target is UnityEngine.Object o && o == null) { t.dead = true; continue; }
                try { t.Step(false); }
                catch (Exception e) { t.dead = true; Debug.LogException(e); }
            }
            tweens.RemoveAll(t => t.dead);
        }

        static int KillWhere(Predicate<Tween> match, bool complete)
        {
            int count = 0;
            foreach (var t in tweens.ToArray())
            {
                if (t.dead || !match(t)) continue;
                count++;
                if (complete) t.Step(true);
                t.dead = true;
            }
            return count;
        }

        static bool Is(Tween t, object idOrTarget) => Equals(t.id, idOrTarget) || Equals(t.target, idOrTarget);

        public static int Kill(object targetOrId, bool complete = false) => KillWhere(t => Is(t, targetOrId), complete);

        public static int KillAll(bool complete, params object[] idsOrTargetsToExclude) =>
            KillWhere(t => Array.TrueForAll(idsOrTargetsToExclude, x => !Is(t, x)), complete);
    }

    public static class DOVirtual
    {
        /// <summary>
        /// Here the delay runs on scaled Time.time, while the library's DelayedCall ignores the
        /// time scale unless told otherwise.
        /// </summary>
        public static Tween DelayedCall(float delay, TweenCallback callback) =>
            DOTween.Add(null, delay, null, null).OnComplete(callback);

        public static Tween Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            DOTween.Add(null, duration, null, p => onVirtualUpdate(from + (to - from) * p));
    }
}
