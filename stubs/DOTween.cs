// Stand-in for DOTween (DG.Tweening): DOScale and DOColor tweens over game time, with SetDelay and
// OnComplete. A tween whose target is destroyed stops.
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal float delay, duration, elapsed;
        internal bool started;
        internal Object target;
        internal System.Action begin;
        internal System.Action<float> apply;
        internal TweenCallback onComplete;

        static readonly List<Tween> running = new List<Tween>();
        static bool hooked;

        internal static T Run<T>(T tween) where T : Tween
        {
            if (!hooked)
            {
                hooked = true;
                Engine.frameUpdate += Update;
            }
            running.Add(tween);
            return tween;
        }

        static void Update(float deltaTime)
        {
            foreach (Tween t in running.ToArray())
            {
                if (t.target == null)
                {
                    running.Remove(t);
                    continue;
                }
                if (t.delay > 0)
                {
                    t.delay -= deltaTime;
                    continue;
                }
                if (!t.started)
                {
                    t.started = true;
                    t.begin();
                }
                t.elapsed += deltaTime;
                // Progress here runs linearly from 0 to 1, unlike DOTween, which eases by default
                // with OutQuad unless SetEase is called. Values midway therefore differ: at half
                // the duration this stub has covered 0.5 of the way, while OutQuad has covered 1 -
                // (1 - 0.5)² = 0.75.
                t.apply(Mathf.Clamp01(t.elapsed / t.duration));
                if (t.elapsed >= t.duration)
                {
                    running.Remove(t);
                    t.onComplete?.Invoke();
                }
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>Scales to endValue on every axis; the start value is taken when the tween starts.</summary>
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            Tweener t = new Tweener { target = target, duration = duration };
            t.begin = () => from = target.localScale;
            t.apply = p => target.localScale = Vector3.Lerp(from, Vector3.one * endValue, p);
            return Tween.Run(t);
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            Color from = Color.white;
            Tweener t = new Tweener { target = target, duration = duration };
            t.begin = () => from = target.color;
            t.apply = p => target.color = Color.Lerp(from, endValue, p);
            return Tween.Run(t);
        }
    }
}
