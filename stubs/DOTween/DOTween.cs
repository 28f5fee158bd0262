// Stand-in for the DOTween plug-in's DG.Tweening.DOTween: creates tweens and controls them by target or id.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;

namespace DG.Tweening
{
    public static class DOTween
    {
        public static Sequence Sequence()
        {
            var sequence = new Sequence();
            TweenManager.Add(sequence);
            return sequence;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float start = 0;
            return Add(new Tweener(duration, () => start = getter(), f => setter(start + (endValue - start) * f)));
        }

        public static Tweener To(DOGetter<double> getter, DOSetter<double> setter, double endValue, float duration)
        {
            double start = 0;
            return Add(new Tweener(duration, () => start = getter(), f => setter(start + (endValue - start) * f)));
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            int start = 0;
            return Add(new Tweener(duration, () => start = getter(), f => setter((int)Math.Round(start + (endValue - start) * (double)f))));
        }

        public static Tweener To(DOGetter<long> getter, DOSetter<long> setter, long endValue, float duration)
        {
            long start = 0;
            return Add(new Tweener(duration, () => start = getter(), f => setter((long)Math.Round(start + (endValue - start) * (double)f))));
        }

        internal static T Add<T>(T tween) where T : Tween
        {
            TweenManager.Add(tween);
            return tween;
        }

        // Plays the tweens with this target or id; returns how many.
        public static int Play(object targetOrId)
        {
            int count = 0;
            foreach (var tween in Find(targetOrId))
            {
                // Every matched tween that is not complete going forward is set playing and
                // counted, even one already playing. DOTween's Play counts only the tweens it
                // starts, so this count can be higher.
                if (tween.Complete && !tween.isBackwards) continue;
                tween.Playing = true;
                count++;
            }
            return count;
        }

        /// <summary>
        /// This is internal here, while DOTween's Kill(targetOrId, complete) is public.
        /// </summary>
        internal static int Kill(object targetOrId, bool complete = false)
        {
            var tweens = Find(targetOrId);
            foreach (var tween in tweens)
            {
                if (complete) tween.DoComplete();
                tween.Kill();
            }
            return tweens.Count;
        }

        // The tweens with this target, or null when there is none.
        public static List<Tween> TweensByTarget(object target, bool playingOnly = false)
        {
            List<Tween> result = null;
            foreach (var tween in TweenManager.Tweens)
            {
                if (!tween.Active || !Equals(tween.target, target) || (playingOnly && !tween.Playing)) continue;
                (result ??= new List<Tween>()).Add(tween);
            }
            return result;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (var tween in Find(targetOrId))
            {
                if (!alsoCheckIfIsPlaying || tween.Playing) return true;
            }
            return false;
        }

        internal static List<Tween> Find(object targetOrId)
        {
            var result = new List<Tween>();
            foreach (var tween in TweenManager.Tweens)
            {
                if (tween.Active && (Equals(tween.target, targetOrId) || Equals(tween.id, targetOrId))) result.Add(tween);
            }
            return result;
        }
    }
}
