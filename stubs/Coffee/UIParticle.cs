// Stand-in for the Coffee UIParticle plug-in's Coffee.UIExtensions.UIParticle, which draws particle systems on a UI canvas (the engine is the host and is not rebuilt here).
namespace Coffee.UIExtensions
{
    /// <summary>
    /// Shows the particle systems below it on the canvas: keeps its scale and whether it is
    /// playing or paused. No particles are simulated here.
    /// </summary>
    [UnityEngine.ExecuteAlways]
    [UnityEngine.RequireComponent(typeof(UnityEngine.RectTransform))]
    public class UIParticle : UnityEngine.UI.MaskableGraphic
    {
        [UnityEngine.SerializeField] private UnityEngine.Vector3 m_Scale3D = new UnityEngine.Vector3(10, 10, 10);

        private bool m_IsPlaying;
        private bool m_IsPaused;

        /// <summary>The scale the particles are drawn at on each axis.</summary>
        public UnityEngine.Vector3 scale3D
        {
            get => m_Scale3D;
            set => m_Scale3D = value;
        }

        public void Play()
        {
            m_IsPlaying = true;
            m_IsPaused = false;
        }

        public void Pause()
        {
            if (m_IsPlaying)
                m_IsPaused = true;
        }

        public void Stop()
        {
            m_IsPlaying = false;
            m_IsPaused = false;
        }
    }
}
