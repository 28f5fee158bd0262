// Stand-in for the Cinemachine package's Cinemachine.CinemachineBlendDefinition: how long a change of virtual camera blends.
namespace Cinemachine
{
    [System.Serializable]
    public struct CinemachineBlendDefinition
    {
        // Seconds.
        public float m_Time;

        public CinemachineBlendDefinition(float time)
        {
            m_Time = time;
        }
    }
}
