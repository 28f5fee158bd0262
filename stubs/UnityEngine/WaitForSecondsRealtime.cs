// Stand-in for Unity's UnityEngine.WaitForSecondsRealtime (the engine is the host and is not rebuilt here): waits in unscaled time.
namespace UnityEngine
{
    public class WaitForSecondsRealtime : CustomYieldInstruction
    {
        private float m_WaitUntil = -1f;
        public float waitTime { get; set; }

        public WaitForSecondsRealtime(float time) { waitTime = time; }

        public override bool keepWaiting
        {
            get
            {
                if (m_WaitUntil < 0f) m_WaitUntil = Time.realtimeSinceStartup + waitTime;
                bool wait = Time.realtimeSinceStartup < m_WaitUntil;
                if (!wait) Reset();
                return wait;
            }
        }

        public override void Reset() => m_WaitUntil = -1f;
    }
}
