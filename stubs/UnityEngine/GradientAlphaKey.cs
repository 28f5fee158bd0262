// Stand-in for Unity's UnityEngine.GradientAlphaKey (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct GradientAlphaKey
    {
        public float alpha;
        public float time;
        public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
    }
}
