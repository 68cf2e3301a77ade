// Stands in for DOTween (DG.Tweening): Transform.DOLocalMoveX and Image.DOFade tweens with SetEase and
// OnComplete, and DOKill, written from how src/ calls them. Each tween runs once per frame on
// EngineLoop.Schedule, advancing by Time.deltaTime (simulated), and stops quietly if its target is
// destroyed or it is killed.
using System;
using System.Collections.Generic;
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
        // The tweens still running, so DOKill can find those of a target.
        internal static readonly List<Tweener> Running = new List<Tweener>();

        internal readonly UnityEngine.Object Target;
        internal bool Killed;
        private Ease ease = Ease.Linear;
        private TweenCallback onComplete;

        // The start value is read on the tween's first frame; it reaches `to` after `duration` seconds.
        internal Tweener(UnityEngine.Object target, Func<float> get, Action<float> set, float to, float duration)
        {
            Target = target;
            Running.Add(this);
            float from = 0f, elapsed = 0f;
            bool started = false;
            EngineLoop.Schedule(() =>
            {
                if (target == null || Killed)
                {
                    Running.Remove(this);
                    return false;
                }
                if (!started)
                {
                    from = get();
                    started = true;
                }
                elapsed += Time.deltaTime;
                bool done = duration <= 0f || elapsed >= duration - 1e-4f;
                set(done ? to : from + (to - from) * Evaluate(ease, elapsed / duration));
                if (!done) return true;
                Running.Remove(this);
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
        /// <summary>Stops the target's running tweens where they are, without their OnComplete.</summary>
        public static void DOKill(this Component target)
        {
            foreach (var tween in Tweener.Running.FindAll(t => t.Target == target))
            {
                tween.Killed = true;
            }
        }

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
