/*
 * Holds effect limits for each render quality level in an asset and reports the limits for the
 * current GameQuality.Quality, choosing the highest configured level not above it. EffectUtils
 * estimates how long an effect object plays: it scans the object's active particle systems, trail
 * renderers and legacy Animation components, takes the longest of their times, and reports whether
 * any emitting particle system loops.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using UnityEngine;

namespace Services.Effect
{
    [CreateAssetMenu(fileName = "EffectLimitSettings", menuName = "Assets/X3/Effect/EffectLimitSettings")]
    public class EffectLimitSettings : ScriptableObject, IEffectLimitProvider, ISerializationCallbackReceiver
    {
        [SerializeField]
        private bool enabled = true;
        public bool Enabled => enabled;

        [SerializeField]
        private List<GameQualitySettings> settings = new List<GameQualitySettings>();
        /// <summary>
        /// Both counts read 0 when the settings list is empty.
        /// </summary>
        public int GlobalCount => Find(GameQuality.Quality)?.globalCount ?? 0;
        public int GlobalAssetCount => Find(GameQuality.Quality)?.globalAssetCount ?? 0;
        public EffectCategoryData GetCategoryData(EffectCategory category)
        {
            var quality = Find(GameQuality.Quality);
            // A category missing from the matched level falls back to that level's global count
            // with priority 0; with no levels at all, both values are 0.
            if (quality != null && quality.categoryDatas.TryGetValue(category, out var data))
            {
                return data;
            }

            return new EffectCategoryData { limitCount = quality?.globalCount ?? 0, priority = 0 };
        }
        
        /// <summary>
        /// Relies on the list being sorted ascending by quality, which happens after
        /// deserialization. Scanning from the end returns the highest level not above the given
        /// quality: with levels A &lt; B &lt; C and a current quality of B, B is chosen. If the
        /// current quality is below every level, the lowest level is used; an empty list gives
        /// null.
        /// </summary>
        private GameQualitySettings Find(GameQuality.RenderQuality quality)
        {
            for (int i = settings.Count - 1; i >= 0; i--)
            {
                var s = settings[i];
                if (s.quality <= quality)
                    return s;
            }

            if (settings.Count > 0)
                return settings[0];

            return null;
        }

        [Serializable]
        private class GameQualitySettings
        {
            public GameQuality.RenderQuality quality;
            public int globalCount;
            public int globalAssetCount;
            public EffectCategoryDataDictionary categoryDatas = new EffectCategoryDataDictionary();
        }

        void ISerializationCallbackReceiver.OnBeforeSerialize()
        {
            
        }

        void ISerializationCallbackReceiver.OnAfterDeserialize()
        {
            // 按照quality排序
            settings.Sort((a, b) => a.quality.CompareTo(b.quality));
        }
    }

    public static class EffectUtils
    {
        /// <summary>
        /// Returns -1 when the object has no active particle systems, trails or animations;
        /// otherwise it returns the largest of the three maxima. The loop flag comes from the
        /// particle scan only.
        /// </summary>
        public static (float,bool) CalcEffectDuration(GameObject gameObject)
        {
            var (particleCount, particleMaxDuration, loopParticle) = CalcParticleSystemMaxDuration(gameObject);
            var (trailCount, trailMaxTime) = CalcTrailMaxTime(gameObject);
            var (animationCount, animationMaxLength) = CalcAnimationMaxLength(gameObject);
            if(particleCount == 0 && trailCount == 0 && animationCount == 0)
                return (-1, loopParticle);
            
            return (Mathf.Max(trailMaxTime, animationMaxLength,particleMaxDuration), loopParticle);
        }
        
        public static (int, float) CalcTrailMaxTime(GameObject gameObject)
        {
            // The using declaration disposes the pooled holder when the method returns;
            // includeInactive false limits the list to components on active objects.
            using var trailsHolder = ListPool<TrailRenderer>.Get(out var trails);
            gameObject.GetComponentsInChildren(false, trails);
            // The count includes trails whose time is 0, so an object with only such trails yields
            // a duration of 0 rather than -1.
            int count = trails.Count;
            float maxTime = 0;
            foreach (var trail in trails)
            {
                maxTime = Mathf.Max(trail.time, maxTime);
            }
            return (count, maxTime);
        }

        public static (int, float) CalcAnimationMaxLength(GameObject gameObject)
        {
            using var animationHolder = ListPool<Animation>.Get(out var animations);
            gameObject.GetComponentsInChildren(false, animations);
            int count = animations.Count;
            float maxLength = 0;
            foreach (var animation in animations)
            {
                // An animation without a clip still counts toward the total but adds no length.
                if(animation.clip == null)
                    continue;
                maxLength = Mathf.Max(animation.clip.length, maxLength);
            }
            return (count, maxLength);
        }

        public static (int, float, bool) CalcParticleSystemMaxDuration(GameObject gameObject)
        {
            using var particlesHolder = ListPool<ParticleSystem>.Get(out var particles);
            gameObject.GetComponentsInChildren(false, particles);
            int count = particles.Count;
            float duration = 0;
            var hasLoop =  false;
            foreach (var particle in particles)
            {
                // Only a system that emits and loops sets the loop flag; a looping system with
                // emission off still counts but adds 0 duration through GetDuration.
                if (particle.emission.enabled)
                {
                    if (particle.main.loop)
                    {
                        hasLoop = true;
                    }
                }
                duration = Mathf.Max(particle.GetDuration(), duration);
            }

            return (count, duration, hasLoop);
        }

        /// <summary>
        /// With start delay 0.5, duration 2, max lifetime 1.5 and a positive rate, the result is
        /// 0.5 + max(2, 1.5) = 2.5. If the rate's minimum is 0 or less, the duration is ignored and
        /// the result is 0.5 + 1.5 = 2.
        /// </summary>
        private static float GetDuration(this ParticleSystem particleSystem)
        {
            if (!particleSystem.emission.enabled)
                return 0;
            ParticleSystem.MainModule module = particleSystem.main;
            bool noRate = particleSystem.emission.rateOverTime.GetMinValue() <= 0f;
            return (noRate ? module.startDelay.GetMaxValue() + module.startLifetime.GetMaxValue() : module.startDelay.GetMaxValue() + Mathf.Max(module.duration, module.startLifetime.GetMaxValue()));
        }

        /// <summary>
        /// Gives the upper bound of a MinMaxCurve by mode: the constant, the larger constant, or
        /// the largest key value of the curve or curves times the multiplier; an unknown mode
        /// returns -1.
        /// </summary>
        private static float GetMaxValue(this ParticleSystem.MinMaxCurve minMaxCurve)
        {
            switch (minMaxCurve.mode)
            {
                case ParticleSystemCurveMode.Constant:
                    return minMaxCurve.constant;
                case ParticleSystemCurveMode.Curve:
                    return minMaxCurve.curve.GetMaxValue() * minMaxCurve.curveMultiplier;
                case ParticleSystemCurveMode.TwoConstants:
                    return minMaxCurve.constantMax;
                case ParticleSystemCurveMode.TwoCurves:
                    float minValue1 = minMaxCurve.curveMin.GetMaxValue() * minMaxCurve.curveMultiplier;
                    float minValue2 = minMaxCurve.curveMax.GetMaxValue() * minMaxCurve.curveMultiplier;
                    if ((double) minValue1 > (double) minValue2)
                        return minValue1;
                    return minValue2;
                default:
                    return -1f;
            }
        }
        
        /// <summary>
        /// Mirrors GetMaxValue but takes the smaller bound; GetDuration uses it to test whether the
        /// minimum emission rate is 0 or below.
        /// </summary>
        private static float GetMinValue(this ParticleSystem.MinMaxCurve minMaxCurve)
        {
            switch (minMaxCurve.mode)
            {
                case ParticleSystemCurveMode.Constant:
                    return minMaxCurve.constant;
                case ParticleSystemCurveMode.Curve:
                    return minMaxCurve.curve.GetMinValue() * minMaxCurve.curveMultiplier;
                case ParticleSystemCurveMode.TwoConstants:
                    return minMaxCurve.constantMin;
                case ParticleSystemCurveMode.TwoCurves:
                    float minValue1 = minMaxCurve.curveMin.GetMinValue() * minMaxCurve.curveMultiplier;
                    float minValue2 = minMaxCurve.curveMax.GetMinValue() * minMaxCurve.curveMultiplier;
                    if ((double) minValue1 < (double) minValue2)
                        return minValue1;
                    return minValue2;
                default:
                    return -1f;
            }
        }
        
        /// <summary>
        /// Only keyframe values are checked, so values between keys are not sampled; a curve with
        /// no keys returns float.MinValue.
        /// </summary>
        private static float GetMaxValue(this AnimationCurve curve)
        {
            float max = float.MinValue;
            foreach (var key in curve.keys)
            {
                max = Mathf.Max(max, key.value);
            }
            return max;
        }
        
        private static  float GetMinValue(this AnimationCurve curve)
        {
            // Starts at float.MaxValue, which is also the result for a curve with no keys.
            float min = float.MaxValue;
            foreach (var key in curve.keys)
            {
                min = Mathf.Min(min, key.value);
            }
            return min;
        }
    }
}
