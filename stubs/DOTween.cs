// Stand-in for DOTween (DG.Tweening; not served by a registry): a small working replacement written from the callers.
// A tween takes its target's value on its first step, moves it linearly to the end value over its duration, then calls OnComplete.
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal Transform target;
        internal float duration, elapsed;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;
    }

    public abstract class Tweener : Tween { }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        internal static T Add<T>(T tween, Transform target, float duration, Func<Action<float>> begin) where T : Tween
        {
            tween.target = target;
            tween.duration = duration;
            tween.begin = begin;
            tweens.Add(tween);
            return tween;
        }

        // Called by the player loop each frame; tweens added by callbacks here start on the next step.
        internal static void Step(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target == null) { tweens.Remove(t); continue; }
                if (t.apply == null) t.apply = t.begin();
                t.elapsed += dt;
                // Eases linearly, unlike DOTween, whose default ease is OutQuad; a zero or
                // negative duration lands on the end value at the first step.
                float k = t.duration > 0 ? Math.Min(t.elapsed / t.duration, 1) : 1;
                t.apply(k);
                if (k < 1) continue;
                tweens.Remove(t);
                t.onComplete?.Invoke();
            }
        }

        internal static void Clear() => tweens.Clear();
    }

    public static class ShortcutExtensions
    {
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform t, Vector3 end, float duration) =>
            Vec(t, duration, () => t.position, v => t.position = v, end);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform t, Vector3 end, float duration) =>
            Vec(t, duration, () => t.localPosition, v => t.localPosition = v, end);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, Vector3 end, float duration) =>
            Vec(t, duration, () => t.localScale, v => t.localScale = v, end);

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform t, float end, float duration) =>
            t.DOScale(new Vector3(end, end, end), duration);

        public static TweenerCore<float, float, FloatOptions> DOLocalMoveX(this Transform t, float end, float duration) =>
            DOTween.Add(new TweenerCore<float, float, FloatOptions>(), t, duration, () =>
            {
                float s = t.localPosition.x;
                return k => { Vector3 p = t.localPosition; t.localPosition = new Vector3(s + (end - s) * k, p.y, p.z); };
            });

        // Turns each axis the short way round.
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform t, Vector3 end, float duration) =>
            DOTween.Add(new TweenerCore<Quaternion, Vector3, QuaternionOptions>(), t, duration, () =>
            {
                Vector3 s = t.eulerAngles, d = new Vector3(Turn(s.x, end.x), Turn(s.y, end.y), Turn(s.z, end.z));
                return k => t.eulerAngles = s + d * k;
            });

        static float Turn(float from, float to) => ((to - from) % 360 + 540) % 360 - 180;

        static TweenerCore<Vector3, Vector3, VectorOptions> Vec(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end) =>
            DOTween.Add(new TweenerCore<Vector3, Vector3, VectorOptions>(), t, duration, () =>
            {
                Vector3 s = get();
                return k => set(Vector3.Lerp(s, end, k));
            });
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}

namespace DG.Tweening.Core
{
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct { }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
    public struct VectorOptions { }
    public struct QuaternionOptions { }
}
