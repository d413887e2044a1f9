// Stand-in for DOTween (DG.Tweening): tweens and sequences that advance with the frames run by
// UnityEngine.Frames. A sequence plays appended tweens one after another and joined ones together;
// start values are taken when a tween starts, end values are reached exactly, OnComplete runs once.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear, OutQuad }

    public enum ShakeRandomnessMode { Full }

    public abstract class Tween
    {
        internal float duration;
        internal float elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action onComplete;
        internal bool completed;

        internal void Goto(float time)
        {
            elapsed = Math.Min(time, duration);
            Apply(elapsed);
            if (elapsed < duration || completed) return;
            completed = true;
            onComplete?.Invoke();
        }

        protected abstract void Apply(float time);
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> start;
        Action<float> set;

        /// <summary>start reads the start values and gives back what sets the value at an eased fraction.</summary>
        internal Tweener(float duration, Func<Action<float>> start)
        {
            this.duration = duration;
            this.start = start;
            DOTween.active.Add(this);
        }

        protected override void Apply(float time)
        {
            set ??= start();
            float t = duration > 0 ? time / duration : 1;
            set(ease == Ease.OutQuad ? 1 - (1 - t) * (1 - t) : t);
        }

        internal static float Lerp(float from, float to, float t) => t >= 1 ? to : from + (to - from) * t;

        internal static Vector3 Lerp(Vector3 from, Vector3 to, float t) =>
            new(Lerp(from.x, to.x, t), Lerp(from.y, to.y, t), Lerp(from.z, to.z, t));
    }

    public class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> parts = new();
        float lastAppendedAt;

        internal Sequence() => DOTween.active.Add(this);

        public Sequence Append(Tween tween)
        {
            lastAppendedAt = duration;
            return Join(tween);
        }

        public Sequence Join(Tween tween)
        {
            DOTween.active.Remove(tween);
            parts.Add((lastAppendedAt, tween));
            duration = Math.Max(duration, lastAppendedAt + tween.duration);
            return this;
        }

        protected override void Apply(float time)
        {
            foreach (var (at, tween) in parts)
                if (time >= at) tween.Goto(time - at);
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new();

        public static Sequence Sequence() => new();

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            new(duration, () =>
            {
                float from = getter();
                return t => setter(Tweener.Lerp(from, endValue, t));
            });

        internal static void Update(float deltaTime)
        {
            foreach (var tween in active.ToList()) tween.Goto(tween.elapsed + deltaTime);
            active.RemoveAll(tween => tween.completed);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            new(duration, () =>
            {
                var from = target.position;
                return t => target.position = Tweener.Lerp(from, endValue, t);
            });

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            new(duration, () =>
            {
                var from = target.eulerAngles;
                return t => target.eulerAngles = Tweener.Lerp(from, endValue, t);
            });

        /// <summary>Shakes the scale along strength, vibrato times, and returns to the start scale.</summary>
        public static Tweener DOShakeScale(this Transform target, float duration, Vector3 strength, int vibrato = 10,
            float randomness = 90, bool fadeOut = true, ShakeRandomnessMode randomnessMode = ShakeRandomnessMode.Full) =>
            new(duration, () =>
            {
                var from = target.localScale;
                // randomness and randomnessMode are ignored: the scale follows a fixed sine along
                // strength every time, whereas DOTween shakes in random directions.
                return t => target.localScale = t >= 1 ? from : from + strength * (Mathf.Sin(t * vibrato * Mathf.PI) * (fadeOut ? 1 - t : 1));
            });

        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }
    }
}
