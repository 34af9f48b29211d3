// Stand-in for DOTween (DG.Tweening): the tweens, sequences and settings that the game calls. A tween
// takes its start value when it begins; the engine stand-in steps the tweens after each frame's Update.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using Random = UnityEngine.Random;

namespace DG.Tweening
{
    public enum Ease
    {
        OutQuad,
        OutBounce,
        Linear
    }

    public enum RotateMode
    {
        FastBeyond360
    }

    public class Tween
    {
        internal float duration, elapsed;
        internal object id;
        internal Ease ease;
        internal Action onKill, onComplete;
        internal Func<Action<float>> begin;
        internal bool done;
        private Action<float> _apply;

        /// <summary>Sets the value for the time since the tween began.</summary>
        internal virtual void Goto(float time)
        {
            if (done) return;
            _apply ??= begin();
            var t = duration > 0 ? Math.Clamp(time / duration, 0, 1) : 1;
            _apply(ease == Ease.Linear ? t : ease == Ease.OutBounce ? Bounce(t) : t * (2 - t));
            done = t >= 1;
        }

        private static float Bounce(float t) =>
            t < 1 / 2.75f ? 7.5625f * t * t
            : t < 2 / 2.75f ? 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f
            : t < 2.5f / 2.75f ? 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f
            : 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
    }

    /// <summary>
    /// Append starts a part after all before it, Join with the last appended one.
    /// </summary>
    public class Sequence : Tween
    {
        private readonly List<(float at, Tween tween)> _parts = new();
        private float _lastStart;

        public Sequence Append(Tween tween)
        {
            _lastStart = duration;
            return Join(tween);
        }

        public Sequence Join(Tween tween)
        {
            DOTween.tweens.Remove(tween);
            _parts.Add((_lastStart, tween));
            duration = Math.Max(duration, _lastStart + tween.duration);
            return this;
        }

        public Sequence AppendCallback(Action callback) => Append(new Tween { begin = () => _ => callback() });

        public Sequence Play() => this;

        internal override void Goto(float time)
        {
            foreach (var (at, tween) in _parts)
                if (time >= at) tween.Goto(time - at);
            done = time >= duration;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new();

        public static Sequence Sequence() => Add(new Sequence());

        /// <summary>A killed tween stays where it is and calls OnKill, not OnComplete.</summary>
        public static void Kill(object id)
        {
            foreach (var tween in tweens.FindAll(t => Equals(t.id, id))) End(tween);
        }

        public static void KillAll()
        {
            foreach (var tween in tweens.ToArray()) End(tween);
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            tweens.Add(tween);
            return tween;
        }

        internal static void Step(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
            {
                if (!tweens.Contains(tween)) continue;
                tween.Goto(tween.elapsed += deltaTime);
                if (!tween.done) continue;
                tweens.Remove(tween);
                tween.onComplete?.Invoke();
                tween.onKill?.Invoke();
            }
        }

        private static void End(Tween tween)
        {
            tweens.Remove(tween);
            tween.onKill?.Invoke();
        }
    }

    public static class TweenExtensions
    {
        public static T SetEase<T>(this T tween, Ease ease) where T : Tween
        {
            tween.ease = ease;
            return tween;
        }

        public static T SetId<T>(this T tween, object id) where T : Tween
        {
            tween.id = id;
            return tween;
        }

        public static T OnKill<T>(this T tween, Action action) where T : Tween
        {
            tween.onKill = action;
            return tween;
        }

        public static T OnComplete<T>(this T tween, Action action) where T : Tween
        {
            tween.onComplete = action;
            return tween;
        }

        public static Tween DOScale(this Transform target, Vector3 endValue, float duration) =>
            To(duration, () =>
            {
                var start = target.localScale;
                return t => target.localScale = Vector3.Lerp(start, endValue, t);
            });

        /// <summary>Turns from the current angles to the end ones, the whole way beyond 360.</summary>
        public static Tween DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode) =>
            To(duration, () =>
            {
                var start = target.localEulerAngles;
                return t => target.localEulerAngles = Vector3.Lerp(start, endValue, t);
            });

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            ToColor(() => target.color, c => target.color = c, endValue, duration);

        public static Tween DOColor(this TMP_Text target, Color endValue, float duration) =>
            ToColor(() => target.color, c => target.color = c, endValue, duration);

        public static Tween DOShakePosition(this Transform target, float duration, float strength, int vibrato) =>
            Shake(duration, strength, vibrato, new Vector3(1, 1, 0), () => target.localPosition, v => target.localPosition = v);

        public static Tween DOShakeRotation(this Transform target, float duration, float strength, int vibrato) =>
            Shake(duration, strength, vibrato, new Vector3(0, 0, 1), () => target.localEulerAngles, v => target.localEulerAngles = v);

        private static Tween To(float duration, Func<Action<float>> begin) =>
            DOTween.Add(new Tween { duration = duration, begin = begin });

        private static Tween ToColor(Func<Color> get, Action<Color> set, Color endValue, float duration) =>
            To(duration, () =>
            {
                var start = get();
                return t => set(Color.Lerp(start, endValue, t));
            });

        /// <summary>
        /// Takes a new random offset vibrato times a second; the offsets fade out to the start value.
        /// </summary>
        private static Tween Shake(float duration, float strength, int vibrato, Vector3 axes, Func<Vector3> get, Action<Vector3> set) =>
            To(duration, () =>
            {
                var start = get();
                var offset = Vector3.zero;
                var step = -1;
                return t =>
                {
                    if ((int)(t * duration * vibrato) != step)
                    {
                        step = (int)(t * duration * vibrato);
                        offset = Vector3.Scale(axes, new Vector3(Random.Range(-1f, 1f), Random.Range(-1f, 1f), Random.Range(-1f, 1f))) * strength;
                    }
                    set(start + offset * (1 - t));
                };
            }).SetEase(Ease.Linear);
    }
}
