// Stand-in for DOTween: tweens that interpolate a value each frame, their settings and the DOTween class.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    using DG.Tweening.Core;

    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases are defined here, where DOTween has many more.
    /// </summary>
    public enum Ease
    {
        Linear,
        OutQuad,
        OutBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    public class Tween
    {
        internal object target;
        internal object id;
        internal float duration;
        internal float delay;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal bool killed;
        internal bool paused;
        private bool started;
        internal Action onStart;
        internal Action<float> apply;

        internal bool targetDestroyed
        {
            get { return target is UnityEngine.Object o && o == null; }
        }

        internal void Advance(float deltaTime)
        {
            if (paused || killed) return;
            elapsed += deltaTime;
            if (elapsed < delay) return;
            if (!started)
            {
                started = true;
                onStart?.Invoke();
            }
            float t = elapsed - delay;
            if (loops < 0 || t < duration * loops)
            {
                int cycle = (int)(t / duration);
                float fraction = t / duration - cycle;
                apply(Eased(loopType == LoopType.Yoyo && cycle % 2 == 1 ? 1 - fraction : fraction));
            }
            else
            {
                Complete();
            }
        }

        internal void Complete()
        {
            if (!started) onStart?.Invoke();
            started = true;
            apply(Eased(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1));
            killed = true;
            onComplete?.Invoke();
        }

        private float Eased(float t)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    t -= 1;
                    return t * t * (2.70158f * t + 1.70158f) + 1;
                default:
                    return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    /// <summary>
    /// The body is empty here, where DOTween's Sequence also has Append, Join, Insert and similar
    /// methods for chaining tweens.
    /// </summary>
    public sealed class Sequence : Tween
    {
    }

    // DOTween's hidden component: moves every live tween on each frame.
    internal class DOTweenComponent : MonoBehaviour
    {
        private void Update()
        {
            foreach (Tween t in DOTween.tweens.ToArray())
            {
                if (t.targetDestroyed) t.killed = true;
                t.Advance(Time.deltaTime);
                if (t.killed) DOTween.tweens.Remove(t);
            }
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        private static DOTweenComponent updater;

        internal static T Start<T>(T tween, object target, float duration, Action onStart, Action<float> apply) where T : Tween
        {
            if (updater == null) updater = new GameObject("[DOTween]").AddComponent<DOTweenComponent>();
            tween.target = target;
            tween.duration = duration;
            tween.onStart = onStart;
            tween.apply = apply;
            tweens.Add(tween);
            return tween;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0;
            return Start(new Tweener(), null, duration, () => from = getter(), t => setter(from + (endValue - from) * t));
        }

        public static List<Tween> TweensById(object id)
        {
            List<Tween> found = tweens.FindAll(t => !t.killed && Equals(t.id, id));
            return found.Count == 0 ? null : found;
        }

        /// <summary>
        /// No complete argument here, where DOTween.Kill also takes one for completing the tweens
        /// before killing them.
        /// </summary>
        public static void Kill(object idOrTarget)
        {
            foreach (Tween t in tweens)
                if (Equals(t.id, idOrTarget) || ReferenceEquals(t.target, idOrTarget)) t.killed = true;
        }

        public static void KillAll()
        {
            foreach (Tween t in tweens) t.killed = true;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t != null) t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t != null) t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t != null)
            {
                t.loops = loops;
                t.loopType = loopType;
            }
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            if (t != null) t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t != null) t.onComplete = action;
            return t;
        }

        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed) return;
            if (complete) t.Complete();
            t.killed = true;
        }

        public static void TogglePause(this Tween t)
        {
            if (t != null) t.paused = !t.paused;
        }
    }
}
