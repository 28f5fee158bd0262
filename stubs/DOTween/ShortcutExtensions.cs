// Stand-in for the DOTween plug-in's DG.Tweening.ShortcutExtensions: the DO… tweens of a Transform, and controlling the tweens of a target.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static readonly System.Random sRandom = new System.Random();

        // A tween of a Vector3 read and written through the transform, with this target.
        static Tweener To(Transform target, Func<Vector3> getter, Action<Vector3> setter, Vector3 endValue, float duration,
            bool snapping = false)
        {
            Vector3 start = default;
            var tweener = new Tweener(duration, () => start = getter(), f =>
            {
                var value = start + (endValue - start) * f;
                setter(snapping ? new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z)) : value);
            });
            tweener.target = target;
            return DOTween.Add(tweener);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.position, v => target.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            var tweener = new Tweener(duration, () => start = target.position.y, f =>
            {
                var position = target.position;
                float y = start + (endValue - start) * f;
                position.y = snapping ? (float)Math.Round(y) : y;
                target.position = position;
            });
            tweener.target = target;
            return DOTween.Add(tweener);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, () => target.localPosition, v => target.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            float start = 0;
            var tweener = new Tweener(duration, () => start = target.localPosition.x, f =>
            {
                var position = target.localPosition;
                float x = start + (endValue - start) * f;
                position.x = snapping ? (float)Math.Round(x) : x;
                target.localPosition = position;
            });
            tweener.target = target;
            return DOTween.Add(tweener);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return To(target, () => target.localScale, v => target.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        // Turns by the shortest way on each axis to the end angles.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 start = default, end = endValue;
            var tweener = new Tweener(duration, () =>
            {
                start = target.eulerAngles;
                end = start + new Vector3(
                    ShortestAngle(start.x, endValue.x), ShortestAngle(start.y, endValue.y), ShortestAngle(start.z, endValue.z));
            }, f => target.rotation = Quaternion.Euler(start + (end - start) * f));
            tweener.target = target;
            return DOTween.Add(tweener);
        }

        static float ShortestAngle(float from, float to)
        {
            float delta = (to - from) % 360f;
            if (delta > 180f) delta -= 360f;
            else if (delta < -180f) delta += 360f;
            return delta;
        }

        // Moves along straight lines from the current position through the waypoints, at an even speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration)
        {
            var points = new Vector3[path.Length + 1];
            var lengths = new float[path.Length + 1];
            var tweener = new Tweener(duration, () =>
            {
                points[0] = target.position;
                for (int i = 0; i < path.Length; i++)
                {
                    points[i + 1] = path[i];
                    lengths[i + 1] = lengths[i] + (points[i + 1] - points[i]).magnitude;
                }
            }, f =>
            {
                float total = lengths[lengths.Length - 1];
                if (points.Length == 1 || total <= 0)
                {
                    target.position = points[points.Length - 1];
                    return;
                }
                float distance = total * f;
                int i = 1;
                while (i < lengths.Length - 1 && lengths[i] < distance) i++;
                float segment = lengths[i] - lengths[i - 1];
                float along = segment > 0 ? (distance - lengths[i - 1]) / segment : 1;
                target.position = points[i - 1] + (points[i] - points[i - 1]) * along;
            });
            tweener.target = target;
            return DOTween.Add(tweener);
        }

        // Shakes around the start position: a new random offset every 1/vibrato of a second, within strength,
        // at most randomness degrees off the opposite of the last one, fading out; ends back at the start.
        public static Tweener DOShakePosition(this Transform target, float duration, float strength = 1, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            var offsets = new Vector3[count + 1];
            var direction = RandomDirection();
            for (int i = 1; i < count; i++)
            {
                float power = fadeOut ? strength * (count - i) / count : strength;
                direction = Turn(-1 * direction, randomness);
                offsets[i] = direction * power;
            }
            return Offsets(target, offsets, duration, snapping);
        }

        // Punches towards the offset and springs back: vibrato swings that shrink to nothing.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10,
            float elasticity = 1, bool snapping = false)
        {
            // Here the step count is vibrato itself, while DOTween uses vibrato times duration (at
            // least 2): with vibrato 10 over 0.5 seconds this stub makes 10 steps and DOTween 5.
            int count = Math.Max(2, vibrato);
            var offsets = new Vector3[count + 1];
            elasticity = Math.Max(0, Math.Min(1, elasticity));
            for (int i = 1; i < count; i++)
            {
                float power = (float)(count - i) / count;
                offsets[i] = punch * (i % 2 == 1 ? power : -power * elasticity);
            }
            return Offsets(target, offsets, duration, snapping);
        }

        // Moves through offsets from the start position, each step taking an equal share of the time.
        static Tweener Offsets(Transform target, Vector3[] offsets, float duration, bool snapping)
        {
            Vector3 origin = default;
            var tweener = new Tweener(duration, () => origin = target.localPosition, f =>
            {
                // Each step takes an equal share of the time here, whereas DOTween's shake and
                // punch give later steps a longer share.
                float scaled = Math.Max(0, Math.Min(1, f)) * (offsets.Length - 1);
                int i = Math.Min((int)scaled, offsets.Length - 2);
                var value = origin + offsets[i] + (offsets[i + 1] - offsets[i]) * (scaled - i);
                target.localPosition = snapping
                    ? new Vector3((float)Math.Round(value.x), (float)Math.Round(value.y), (float)Math.Round(value.z))
                    : value;
            });
            tweener.EaseType = Ease.Linear;
            tweener.target = target;
            return DOTween.Add(tweener);
        }

        static Vector3 RandomDirection()
        {
            double angle = sRandom.NextDouble() * Math.PI * 2;
            return new Vector3((float)Math.Cos(angle), (float)Math.Sin(angle), 0);
        }

        static Vector3 Turn(Vector3 direction, float maxDegrees)
        {
            double angle = (sRandom.NextDouble() * 2 - 1) * maxDegrees * Math.PI / 180;
            float cos = (float)Math.Cos(angle), sin = (float)Math.Sin(angle);
            return new Vector3(direction.x * cos - direction.y * sin, direction.x * sin + direction.y * cos, 0);
        }

        // Kills the tweens of this target; returns how many.
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
