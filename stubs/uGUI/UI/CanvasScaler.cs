// Stand-in for Unity's uGUI UnityEngine.UI.CanvasScaler (the engine is the host and is not rebuilt here).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>
    /// Sets its Canvas's scale factor each frame: a constant factor, or, with ScaleWithScreenSize,
    /// the ratio of the screen to the reference resolution, matched by width, height or a blend.
    /// </summary>
    [RequireComponent(typeof(Canvas))]
    [ExecuteAlways]
    [DisallowMultipleComponent]
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        public enum ScreenMatchMode
        {
            MatchWidthOrHeight = 0,
            Expand = 1,
            Shrink = 2
        }

        [SerializeField] private ScaleMode m_UiScaleMode = ScaleMode.ConstantPixelSize;
        /// <summary>
        /// The stub stores this value but never applies it; uGUI's CanvasScaler also writes the
        /// canvas's referencePixelsPerUnit.
        /// </summary>
        [SerializeField] protected float m_ReferencePixelsPerUnit = 100;
        [SerializeField] protected float m_ScaleFactor = 1;
        [SerializeField] protected Vector2 m_ReferenceResolution = new Vector2(800, 600);
        [SerializeField] protected ScreenMatchMode m_ScreenMatchMode = ScreenMatchMode.MatchWidthOrHeight;
        [Range(0, 1)] [SerializeField] protected float m_MatchWidthOrHeight;
        [SerializeField] protected float m_DynamicPixelsPerUnit = 1;

        private Canvas m_Canvas;

        protected CanvasScaler()
        {
        }

        public ScaleMode uiScaleMode
        {
            get => m_UiScaleMode;
            set => m_UiScaleMode = value;
        }

        public float referencePixelsPerUnit
        {
            get => m_ReferencePixelsPerUnit;
            set => m_ReferencePixelsPerUnit = value;
        }

        public float scaleFactor
        {
            get => m_ScaleFactor;
            set => m_ScaleFactor = Mathf.Max(0.01f, value);
        }

        public Vector2 referenceResolution
        {
            get => m_ReferenceResolution;
            set => m_ReferenceResolution = value;
        }

        public ScreenMatchMode screenMatchMode
        {
            get => m_ScreenMatchMode;
            set => m_ScreenMatchMode = value;
        }

        public float matchWidthOrHeight
        {
            get => m_MatchWidthOrHeight;
            set => m_MatchWidthOrHeight = value;
        }

        public float dynamicPixelsPerUnit
        {
            get => m_DynamicPixelsPerUnit;
            set => m_DynamicPixelsPerUnit = value;
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            m_Canvas = GetComponent<Canvas>();
            Handle();
        }

        protected virtual void Update()
        {
            Handle();
        }

        /// <summary>
        /// No OnDisable override here, so disabling leaves the canvas at its last factor; uGUI's
        /// CanvasScaler resets it to 1 on disable.
        /// </summary>
        private void Handle()
        {
            if (m_Canvas == null || !m_Canvas.isRootCanvas)
                return;
            // Only ScaleWithScreenSize is computed; ConstantPhysicalSize falls back to the
            // constant factor, whereas uGUI derives it from the screen DPI.
            var factor = m_UiScaleMode == ScaleMode.ScaleWithScreenSize ? ScreenSizeFactor() : m_ScaleFactor;
            if (m_Canvas.scaleFactor != factor)
                m_Canvas.scaleFactor = factor;
        }

        private float ScreenSizeFactor()
        {
            var screenSize = new Vector2(Screen.width, Screen.height);
            if (screenSize.x <= 0 || screenSize.y <= 0 || m_ReferenceResolution.x <= 0 || m_ReferenceResolution.y <= 0)
                return 1f;
            switch (m_ScreenMatchMode)
            {
                case ScreenMatchMode.Expand:
                    return Mathf.Min(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                case ScreenMatchMode.Shrink:
                    return Mathf.Max(screenSize.x / m_ReferenceResolution.x, screenSize.y / m_ReferenceResolution.y);
                default:
                    // The blend is taken in log space, as uGUI does, so 0.5 gives the geometric mean.
                    var logWidth = Mathf.Log(screenSize.x / m_ReferenceResolution.x, 2);
                    var logHeight = Mathf.Log(screenSize.y / m_ReferenceResolution.y, 2);
                    return Mathf.Pow(2, Mathf.Lerp(logWidth, logHeight, m_MatchWidthOrHeight));
            }
        }
    }
}
