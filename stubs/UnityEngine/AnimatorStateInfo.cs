// Stand-in for Unity's UnityEngine.AnimatorStateInfo (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int m_Hash;
        private readonly float m_NormalizedTime;
        internal AnimatorStateInfo(int hash, float normalizedTime) { m_Hash = hash; m_NormalizedTime = normalizedTime; }
        public int fullPathHash => m_Hash;
        public float normalizedTime => m_NormalizedTime;
        public float length => 0f;
        public float speed => 1f;
        public bool loop => false;
    }
}
