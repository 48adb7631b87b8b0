// Stand-in for the DOTween tween library (DG.Tweening): a small working replacement with only the
// members the game calls. Tweens advance each engine frame through a hidden object's Update.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// This stub's Ease has only four members, in its own order. A tween without SetEase keeps the
    /// field's default, OutQuad, which is also DOTween's default ease.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        Linear,
        OutBack,
        InBack
    }

    public enum LoopType
    {
        Restart,
        Yoyo
    }

    /// <summary>
    /// A value running from where it stands when the tween starts to its end value, after the
    /// delay, through the ease, on scaled or unscaled time.
    /// </summary>
    public class Tween
    {
        internal object target;
        internal GameObject link;
        internal float duration, delay, waited, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease;
        internal bool unscaled, started, killed;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal Func<Action<float>> begin;
        Action<float> apply;

        internal void Advance(float dt)
        {
            if (waited < delay)
            {
                waited += dt;
                if (waited < delay)
                    return;
                dt = waited - delay;
            }
            if (!started)
            {
                started = true;
                apply = begin();
                onStart?.Invoke();
            }
            elapsed += dt;
            float total = duration * loops;
            float t = Math.Min(elapsed, total);
            int loop = duration > 0 ? Math.Min((int)(t / duration), loops - 1) : loops - 1;
            float f = duration > 0 ? (t - loop * duration) / duration : 1;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                f = 1 - f;
            apply(Evaluate(f));
            onUpdate?.Invoke();
            if (elapsed >= total)
                Complete();
        }

        internal void Complete()
        {
            killed = true;
            onComplete?.Invoke();
        }

        float Evaluate(float t)
        {
            const float s = 1.70158f;
            switch (ease)
            {
                case Ease.Linear:
                    return t;
                case Ease.OutBack:
                    t -= 1;
                    return t * t * ((s + 1) * t + s) + 1;
                case Ease.InBack:
                    return t * t * ((s + 1) * t - s);
                default:
                    return -t * (t - 2);
            }
        }
    }

    public class Tweener : Tween
    {
    }

    /// <summary>
    /// Creates tweens and runs them from a hidden object's Update.
    /// </summary>
    public static class DOTween
    {
        class Runner : MonoBehaviour
        {
            void Update()
            {
                foreach (var t in tweens.ToList())
                {
                    // A tween linked to a destroyed object is killed with it.
                    if (!ReferenceEquals(t.link, null) && !t.link)
                        t.killed = true;
                    if (t.killed)
                        continue;
                    try
                    {
                        t.Advance(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime);
                    }
                    catch (Exception e)
                    {
                        t.killed = true;
                        Debug.LogException(e);
                    }
                }
                tweens.RemoveAll(t => t.killed);
            }

            void OnDisable()
            {
                tweens.Clear();
            }
        }

        static readonly List<Tween> tweens = new List<Tween>();
        static Runner runner;

        internal static Tweener Add(object target, float duration, Func<Action<float>> begin)
        {
            if (!runner)
                runner = new GameObject("[DOTween]").AddComponent<Runner>();
            var t = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                float from = getter();
                return f => setter(from + (endValue - from) * f);
            });
        }

        public static bool IsTweening(object target)
        {
            return tweens.Any(t => !t.killed && t.target == target);
        }

        internal static int Kill(object target, bool complete)
        {
            var found = tweens.Where(t => !t.killed && t.target == target).ToList();
            foreach (var t in found)
                t.Kill(complete);
            return found.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        /// <summary>
        /// SetLoops(-1) is not endless in this stub, unlike DOTween, where -1 loops forever. Here
        /// the total time goes negative, so the first advance sets the end value and completes the
        /// tween.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { t.link = gameObject; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        /// <summary>
        /// Stops the tween where it is, or at its end with OnComplete when complete is true; a null
        /// tween is left alone.
        /// </summary>
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t == null || t.killed)
                return;
            if (complete)
            {
                t.waited = t.delay;
                t.elapsed = float.MaxValue;
                t.Advance(0);
            }
            t.killed = true;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.alpha;
                return f => target.alpha = from + (endValue - from) * f;
            });
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float from = target.color.a;
                return f => target.color = new Color(target.color.r, target.color.g, target.color.b, from + (endValue - from) * f);
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                var from = target.localScale;
                return f => target.localScale = from + (endValue - from) * f;
            });
        }

        /// <summary>
        /// Kills the tweens on this target and returns how many there were.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
