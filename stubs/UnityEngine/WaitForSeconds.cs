// Stand-in for Unity's UnityEngine.WaitForSeconds (the engine is the host and is not rebuilt here): waits in scaled time.
namespace UnityEngine
{
    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_Seconds;
        public WaitForSeconds(float seconds) { m_Seconds = seconds; }
    }
}
