// Stand-in for the DOTween plug-in's DG.Tweening.Core.Easing.EaseManager: the eased fraction of a tween's time (the standard easing equations).
using System;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        const float PiOver2 = (float)(Math.PI * 0.5);
        const float TwoPi = (float)(Math.PI * 2);

        // time in [0, duration]; returns the fraction of the change reached (may leave [0, 1] for back and elastic eases).
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude, float period)
        {
            // DOTween's own Evaluate also takes a custom ease function; this stub takes none.
            if (duration <= 0) return 1;
            float t = time / duration;
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1 - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.InOutQuad: return t < 0.5f ? 2 * t * t : -2 * t * t + 4 * t - 1;
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: t -= 1; return t * t * t + 1;
                case Ease.InOutCubic: return t < 0.5f ? 4 * t * t * t : 4 * (t - 1) * (t - 1) * (t - 1) + 1;
                case Ease.InQuart: return t * t * t * t;
                case Ease.OutQuart: t -= 1; return -(t * t * t * t - 1);
                case Ease.InOutQuart: return t < 0.5f ? 8 * t * t * t * t : -8 * (t - 1) * (t - 1) * (t - 1) * (t - 1) + 1;
                case Ease.InQuint: return t * t * t * t * t;
                case Ease.OutQuint: t -= 1; return t * t * t * t * t + 1;
                case Ease.InOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 16 * (t - 1) * (t - 1) * (t - 1) * (t - 1) * (t - 1) + 1;
                case Ease.InExpo: return t == 0 ? 0 : (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return t == 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t == 0 || t == 1) return t;
                    return t < 0.5f ? 0.5f * (float)Math.Pow(2, 20 * t - 10) : 1 - 0.5f * (float)Math.Pow(2, -20 * t + 10);
                case Ease.InCirc: return 1 - (float)Math.Sqrt(1 - t * t);
                case Ease.OutCirc: t -= 1; return (float)Math.Sqrt(1 - t * t);
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? 0.5f * (1 - (float)Math.Sqrt(1 - 4 * t * t))
                        : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
                case Ease.InElastic: return 1 - OutElastic(1 - t, overshootOrAmplitude, period);
                case Ease.OutElastic: return OutElastic(t, overshootOrAmplitude, period);
                case Ease.InOutElastic:
                    return t < 0.5f
                        ? 0.5f * (1 - OutElastic(1 - 2 * t, overshootOrAmplitude, period))
                        : 0.5f * (1 + OutElastic(2 * t - 1, overshootOrAmplitude, period));
                case Ease.InBack: return t * t * ((overshootOrAmplitude + 1) * t - overshootOrAmplitude);
                case Ease.OutBack: t -= 1; return t * t * ((overshootOrAmplitude + 1) * t + overshootOrAmplitude) + 1;
                case Ease.InOutBack:
                {
                    float s = overshootOrAmplitude * 1.525f;
                    if (t < 0.5f)
                    {
                        float u = 2 * t;
                        return 0.5f * (u * u * ((s + 1) * u - s));
                    }
                    float v = 2 * t - 2;
                    return 0.5f * (v * v * ((s + 1) * v + s) + 2);
                }
                case Ease.InBounce: return 1 - OutBounce(1 - t);
                case Ease.OutBounce: return OutBounce(t);
                case Ease.InOutBounce: return t < 0.5f ? 0.5f * (1 - OutBounce(1 - 2 * t)) : 0.5f * OutBounce(2 * t - 1) + 0.5f;
                default: return -t * (t - 2);
            }
        }

        static float OutElastic(float t, float amplitude, float period)
        {
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            // The period here is a fraction of the duration, defaulting to 0.3. DOTween's elastic
            // eases measure it in the tween's own time, defaulting to 0.3 times the duration. For
            // a 2-second tween with period 0.6, DOTween oscillates every 0.6 s and this stub every
            // 1.2 s.
            if (period <= 0) period = 0.3f;
            float s;
            if (amplitude < 1)
            {
                amplitude = 1;
                s = period / 4;
            }
            else
            {
                s = period / TwoPi * (float)Math.Asin(1 / amplitude);
            }
            return amplitude * (float)Math.Pow(2, -10 * t) * (float)Math.Sin((t - s) * TwoPi / period) + 1;
        }

        static float OutBounce(float t)
        {
            if (t < 1 / 2.75f) return 7.5625f * t * t;
            if (t < 2 / 2.75f)
            {
                t -= 1.5f / 2.75f;
                return 7.5625f * t * t + 0.75f;
            }
            if (t < 2.5f / 2.75f)
            {
                t -= 2.25f / 2.75f;
                return 7.5625f * t * t + 0.9375f;
            }
            t -= 2.625f / 2.75f;
            return 7.5625f * t * t + 0.984375f;
        }
    }
}
