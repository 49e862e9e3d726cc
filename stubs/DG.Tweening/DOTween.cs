/*
 * Stand-in for the tweening library (DG.Tweening). Tweens move a value from where it is when they
 * start to their end value, linearly whatever the ease, on the engine stand-in's frames by
 * Time.deltaTime (so they stand still at a time scale of 0). A sequence plays what is appended to
 * it one after another. OnStart, OnUpdate and OnComplete fire as the tween starts, moves and ends;
 * a tween on a destroyed transform is dropped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InBounce, OutBounce }

    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal float delay, elapsed;
        internal bool killed;
        internal TweenCallback onStart, onUpdate, onComplete;
        internal Transform target;

        public void Kill() => killed = true;

        // Moves the tween on by dt: the time left over once it has ended, else a negative number.
        internal abstract float Advance(float dt);
    }

    public sealed class Tweener : Tween
    {
        internal float duration;
        internal int loops = 1;
        internal Action begin;
        internal Action<float> apply;
        bool started;

        internal override float Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay) return -1;
            if (!started)
            {
                started = true;
                begin();
                onStart?.Invoke();
            }
            float run = elapsed - delay, total = duration * loops;
            if (loops > 0 && run >= total)
            {
                apply(1);
                onUpdate?.Invoke();
                onComplete?.Invoke();
                return run - total;
            }
            apply(duration > 0 ? run % duration / duration : 1);
            onUpdate?.Invoke();
            return -1;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<Tween> parts = new List<Tween>();
        int current;

        public Sequence Append(Tween t)
        {
            DOTween.active.Remove(t);
            parts.Add(t);
            return this;
        }

        /// <summary>
        /// Only the sequence's OnComplete is used here: a delay, OnStart or OnUpdate set on the
        /// sequence itself never runs, whereas DOTween honours them on sequences too.
        /// </summary>
        internal override float Advance(float dt)
        {
            for (; current < parts.Count; current++)
                if ((dt = parts[current].Advance(dt)) < 0) return -1;
            onComplete?.Invoke();
            return dt;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> active = new List<Tween>();

        internal static T Add<T>(T t) where T : Tween
        {
            active.Add(t);
            return t;
        }

        public static Sequence Sequence() => Add(new Sequence());

        public static Tweener To(Func<int> getter, Action<int> setter, int endValue, float duration)
        {
            int from = 0;
            return Add(new Tweener { duration = duration, begin = () => from = getter(), apply = p => setter((int)Math.Round(from + (endValue - from) * p)) });
        }

        public static Tweener ToAlpha(Func<Color> getter, Action<Color> setter, float endValue, float duration)
        {
            float from = 0;
            return Add(new Tweener
            {
                duration = duration,
                begin = () => from = getter().a,
                apply = p =>
                {
                    var c = getter();
                    c.a = from + (endValue - from) * p;
                    setter(c);
                }
            });
        }

        internal static void Tick(float dt)
        {
            foreach (var t in active.ToArray())
                if (t.killed || (t.target is object && !t.target) || t.Advance(dt) >= 0) active.Remove(t);
        }

        internal static void KillAll() => active.Clear();
    }

    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = default, to = default;
            return DOTween.Add(new Tweener
            {
                target = t,
                duration = duration,
                begin = () => to = end(from = get()),
                apply = p => set(from + (to - from) * p)
            });
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration) =>
            Vector(t, duration, () => t.localScale, v => t.localScale = v, _ => endValue);

        public static Tweener DOScale(this Transform t, float endValue, float duration) =>
            t.DOScale(new Vector3(endValue, endValue, endValue), duration);

        public static Tweener DOMoveY(this Transform t, float endValue, float duration) =>
            Vector(t, duration, () => t.position, v => t.position = v, from => new Vector3(from.x, endValue, from.z));

        // Turns the transform by endValue (degrees about each axis) over each loop.
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion from = Quaternion.identity;
            return DOTween.Add(new Tweener
            {
                target = t,
                duration = duration,
                begin = () => from = t.localRotation,
                apply = p => t.localRotation = from * Quaternion.Euler(endValue * p)
            });
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween => t;

        public static Tweener SetLoops(this Tweener t, int loops)
        {
            t.loops = loops;
            return t;
        }
    }
}
