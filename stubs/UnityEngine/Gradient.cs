// Stand-in for Unity's UnityEngine.Gradient (the engine is the host and is not rebuilt here; colour and alpha keys, blended in time).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Evaluate samples the colour keys and the alpha keys separately and joins the RGB with the
    /// alpha, so the default keys give opaque white at every time.
    /// </summary>
    [Serializable]
    public class Gradient
    {
        [SerializeField] private GradientColorKey[] m_ColorKeys = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        [SerializeField] private GradientAlphaKey[] m_AlphaKeys = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
        public GradientMode mode { get; set; }
        public Color Evaluate(float time)
        {
            var c = Sample(m_ColorKeys.Length, i => m_ColorKeys[i].time, i => (Vector4)m_ColorKeys[i].color, time);
            var a = Sample(m_AlphaKeys.Length, i => m_AlphaKeys[i].time, i => new Vector4(m_AlphaKeys[i].alpha, 0, 0, 0), time);
            return new Color(c.x, c.y, c.z, a.x);
        }
        private Vector4 Sample(int count, Func<int, float> timeAt, Func<int, Vector4> valueAt, float time)
        {
            if (count == 0) return Vector4.one;
            if (time <= timeAt(0)) return valueAt(0);
            for (int i = 1; i < count; i++)
            {
                if (time > timeAt(i)) continue;
                if (mode == GradientMode.Fixed) return valueAt(i);
                float span = timeAt(i) - timeAt(i - 1);
                return Vector4.Lerp(valueAt(i - 1), valueAt(i), span <= 0f ? 1f : (time - timeAt(i - 1)) / span);
            }
            return valueAt(count - 1);
        }
    }
}
