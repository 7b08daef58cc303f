// Stand-in for DOTween (DG.Tweening), which no package registry here serves: a small working
// replacement with only the members that the scripts in src/ call. Each tween moves its transform
// from where it was to the end value over its duration, linearly, frame by frame as the engine
// stand-in plays frames, then calls OnComplete once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tweener
    {
        internal readonly Transform target;
        readonly float duration;
        readonly Action<float> apply;
        float elapsed;
        TweenCallback onComplete;

        internal Tweener(Transform target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            DOTween.tweens.Add(this);
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal void step(float deltaTime)
        {
            elapsed += deltaTime;
            float progress = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(progress);
            if (progress < 1)
                return;
            DOTween.tweens.Remove(this);
            onComplete?.Invoke();
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        /// <summary>Stops the target's tweens where they are, without OnComplete.</summary>
        public static int Kill(object targetOrId, bool complete = false) => tweens.RemoveAll(t => t.target == targetOrId);

        internal static void step(float deltaTime)
        {
            foreach (Tweener t in tweens.ToList())
            {
                if (tweens.Contains(t))
                    t.step(deltaTime);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 start = target.position;
            return new Tweener(target, duration, k => target.position = start + (endValue - start) * k);
        }

        public static Tweener DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = target.position.z;
            return new Tweener(target, duration, k =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(p.x, p.y, start + (endValue - start) * k);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = target.eulerAngles;
            return new Tweener(target, duration, k => target.eulerAngles = start + (endValue - start) * k);
        }
    }
}
