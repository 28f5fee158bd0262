// Stand-in for the DOTween plug-in's DG.Tweening.TweenSettingsExtensions: a tween's settings and callbacks, and building sequences.
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            if (t == null) return t;
            t.EaseType = ease == Ease.Unset ? Ease.OutQuad : ease;
            t.CustomEase = null;
            return t;
        }

        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            if (t == null) return t;
            t.CustomEase = animCurve;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            if (t == null) return t;
            t.Loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            if (t == null) return t;
            t.SetLoops(loops);
            t.LoopType = loopType;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            if (t == null) return t;
            t.Delay = delay;
            return t;
        }

        // The object that the tween is found and killed by (DOTween.Kill, IsTweening).
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            if (t == null) return t;
            t.target = target;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null) return t;
            t.onComplete = action;
            return t;
        }

        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween
        {
            if (t == null) return t;
            t.onUpdate = action;
            return t;
        }

        // Adds the tween at the end of the sequence.
        public static Sequence Append(this Sequence s, Tween t)
        {
            // Unlike DOTween, which ignores a tween already in a sequence and a sequence that has
            // started, this stub adds it anyway; Join and Insert do the same.
            if (s == null || t == null || !t.Active) return s;
            s.AddTween(s.Duration, t);
            return s;
        }

        // Adds the tween at the start of the last appended one.
        public static Sequence Join(this Sequence s, Tween t)
        {
            if (s == null || t == null || !t.Active) return s;
            s.AddTween(s.LastStart, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            if (s == null || t == null || !t.Active) return s;
            s.AddTween(atPosition, t);
            return s;
        }

        public static Sequence AppendInterval(this Sequence s, float interval)
        {
            if (s == null) return s;
            s.AddInterval(interval);
            return s;
        }

        public static Sequence AppendCallback(this Sequence s, TweenCallback callback)
        {
            if (s == null || callback == null) return s;
            s.AddCallback(s.Duration, callback);
            return s;
        }
    }
}
