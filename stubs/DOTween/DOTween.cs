// Stand-in for DOTween (DG.Tweening): tweens that move/rotate/recolour over the engine's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public delegate void TweenCallback<in T>(T value);

    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, OutBack
    }

    public abstract class Tween
    {
        internal object target;
        internal float delay, duration, pos;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal bool dead, nested, begun;

        internal bool Gone => dead || target is UnityEngine.Object o && o == null;

        // Moves the tween's clock (delay included) on by dt; true once it has finished or died.
        internal bool Advance(float dt)
        {
            if (Gone)
            {
                return dead = true;
            }
            pos += dt;
            if (pos < delay)
            {
                return false;
            }
            if (!begun)
            {
                begun = true;
                Begin();
            }
            bool done = pos - delay >= duration;
            Run(done ? duration : pos - delay, done);
            if (!done)
            {
                return false;
            }
            dead = true;
            onComplete?.Invoke();
            return true;
        }

        internal virtual void Begin() { }
        internal abstract void Run(float time, bool done);
        internal virtual bool Has(object t) => !Gone && ReferenceEquals(target, t);

        internal virtual void Kill(object t)
        {
            if (ReferenceEquals(target, t))
            {
                dead = true;
            }
        }
    }

    public sealed class Tweener : Tween
    {
        readonly Func<Action<float>> start;
        readonly Action finish;
        Action<float> set;

        internal Tweener(object target, float duration, Func<Action<float>> start, Action finish)
        {
            this.target = target;
            this.duration = duration;
            this.start = start;
            this.finish = finish;
        }

        internal override void Begin() => set = start();

        internal override void Run(float time, bool done)
        {
            if (done)
            {
                finish();
            }
            else
            {
                set(Eval(ease, time / duration));
            }
        }

        static float Eval(Ease e, float t)
        {
            const float pi = MathF.PI, b = 1.70158f;
            float u = 1f - t;
            switch (e)
            {
                case Ease.InSine: return 1f - MathF.Cos(t * pi / 2f);
                case Ease.OutSine: return MathF.Sin(t * pi / 2f);
                case Ease.InOutSine: return (1f - MathF.Cos(t * pi)) / 2f;
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return 1f - u * u;
                case Ease.InOutQuad: return t < 0.5f ? 2f * t * t : 1f - 2f * u * u;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return 1f - u * u * u;
                case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - 4f * u * u * u;
                case Ease.OutBack: return 1f - (b + 1f) * u * u * u + b * u * u;
                default: return t;
            }
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween tween)> items = new List<(float, Tween)>();

        internal Sequence()
        {
            ease = Ease.Linear;
        }

        public Sequence Insert(float atPosition, Tween t)
        {
            t.nested = true;
            TweenManager.live.Remove(t);
            items.Add((atPosition, t));
            duration = Math.Max(duration, atPosition + t.delay + t.duration);
            return this;
        }

        // A callback is a zero-length tween whose completion runs it.
        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add((duration, new Tweener(null, 0f, () => _ => { }, () => { }) { onComplete = callback, nested = true }));
            return this;
        }

        internal override void Run(float time, bool done)
        {
            for (int i = 0; i < items.Count; i++)
            {
                var (at, t) = items[i];
                if (t.dead)
                {
                    continue;
                }
                if (done)
                {
                    t.Advance(float.PositiveInfinity);
                }
                else if (time >= at)
                {
                    t.Advance(time - at - t.pos);
                }
            }
        }

        internal override bool Has(object t) => !Gone && items.Exists(i => i.tween.Has(t));

        internal override void Kill(object t)
        {
            foreach (var i in items)
            {
                i.tween.Kill(t);
            }
        }
    }

    public static class DOTween
    {
        public static Sequence Sequence() => TweenManager.Add(new Sequence());

        public static bool IsTweening(object target) => TweenManager.live.Exists(t => t.Has(target));
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate) =>
            ShortcutExtensions.To(null, duration, () => from, v => onVirtualUpdate(v), to, (a, b, k) => a + (b - a) * k);
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        // Tweens play from creation; nothing here can replay a finished one, so auto-kill changes nothing.
        public static T Play<T>(this T t) where T : Tween => t;

        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        internal static Tweener To<T>(object target, float duration, Func<T> get, Action<T> set, T end, Func<T, T, float, T> lerp) =>
            TweenManager.Add(new Tweener(target, duration, () =>
            {
                var a = get();
                return k => set(lerp(a, end, k));
            }, () => set(end)));

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.position, v => target.position = v, endValue, (a, b, k) => a + (b - a) * k);

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration) =>
            To(target, duration, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, (a, b, k) => a + (b - a) * k);

        // Each angle turns the short way round, as a rotation would.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration) =>
            To(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue,
                (a, b, k) => new Vector3(Turn(a.x, b.x, k), Turn(a.y, b.y, k), Turn(a.z, b.z, k)));

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            To(target, duration, () => target.color, c => target.color = c, endValue, Mix);

        public static Tweener DOColor(this UnityEngine.UI.Graphic target, Color endValue, float duration) =>
            To(target, duration, () => target.color, c => target.color = c, endValue, Mix);

        /// <summary>
        /// Returns nothing and has no complete option, unlike DOTween's DOKill, which returns the
        /// number of tweens killed and can complete them first.
        /// </summary>
        public static void DOKill(this Component target)
        {
            foreach (var t in TweenManager.live)
            {
                t.Kill(target);
            }
        }

        static float Turn(float a, float b, float k)
        {
            float d = (b - a) % 360f;
            d = d > 180f ? d - 360f : d < -180f ? d + 360f : d;
            return a + d * k;
        }

        static Color Mix(Color a, Color b, float k) =>
            new Color(a.r + (b.r - a.r) * k, a.g + (b.g - a.g) * k, a.b + (b.b - a.b) * k, a.a + (b.a - a.a) * k);
    }

    static class TweenManager
    {
        internal static readonly List<Tween> live = new List<Tween>();

        static TweenManager()
        {
            Engine.OnFrame += Update;
            Engine.OnReset += live.Clear;
        }

        internal static T Add<T>(T t) where T : Tween
        {
            live.Add(t);
            return t;
        }

        // Tweens added while this runs are not in the snapshot, so they start next frame.
        static void Update(float dt)
        {
            foreach (var t in live.ToArray())
            {
                if (t.nested || t.dead)
                {
                    continue;
                }
                try
                {
                    t.Advance(dt);
                }
                catch (Exception e)
                {
                    t.dead = true;
                    Debug.LogError(e.ToString());
                }
            }
            live.RemoveAll(t => t.dead || t.nested);
        }
    }
}
