// Stands in for DOTween (DG.Tweening): Transform.DOLocalMoveX and Image.DOFade tweens with SetEase and
// OnComplete, written from how src/ calls them. Each tween runs once per frame on EngineLoop.Schedule,
// advancing by Time.deltaTime (simulated), and stops quietly if its target is destroyed.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease
    {
        Linear,
        InCubic,
        OutCubic,
        OutBack,
    }

    public delegate void TweenCallback();

    public sealed class Tweener
    {
        private Ease ease = Ease.Linear;
        private TweenCallback onComplete;

        // The start value is read on the tween's first frame; it reaches `to` after `duration` seconds.
        internal Tweener(UnityEngine.Object target, Func<float> get, Action<float> set, float to, float duration)
        {
            float from = 0f, elapsed = 0f;
            bool started = false;
            EngineLoop.Schedule(() =>
            {
                if (target == null) return false;
                if (!started)
                {
                    from = get();
                    started = true;
                }
                elapsed += Time.deltaTime;
                bool done = duration <= 0f || elapsed >= duration - 1e-4f;
                set(done ? to : from + (to - from) * Evaluate(ease, elapsed / duration));
                if (!done) return true;
                if (onComplete != null) onComplete();
                return false;
            });
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        private static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: { float u = 1f - t; return 1f - u * u * u; }
                case Ease.OutBack: { const float s = 1.70158f; float u = t - 1f; return u * u * ((s + 1f) * u + s) + 1f; }
                default: return t;
            }
        }
    }

    public static class TweenShortcuts
    {
        public static Tweener DOLocalMoveX(this Transform transform, float to, float duration)
        {
            return new Tweener(transform, () => transform.localPosition.x, x =>
            {
                var p = transform.localPosition;
                p.x = x;
                transform.localPosition = p;
            }, to, duration);
        }

        /// <summary>Fades the alpha of the image's colour.</summary>
        public static Tweener DOFade(this Image image, float to, float duration)
        {
            return new Tweener(image, () => image.color.a, a =>
            {
                var c = image.color;
                c.a = a;
                image.color = c;
            }, to, duration);
        }
    }
}
