// Stand-in for Unity's uGUI UnityEngine.UI.RawImage (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>Shows a Texture; keeps the texture.</summary>
    public class RawImage : MaskableGraphic
    {
        [SerializeField] private Texture m_Texture;

        protected RawImage()
        {
            useLegacyMeshGeneration = false;
        }

        public Texture texture
        {
            get => m_Texture;
            set
            {
                if (m_Texture == value)
                    return;
                m_Texture = value;
                SetVerticesDirty();
                SetMaterialDirty();
            }
        }

        public override Texture mainTexture => m_Texture;

        /// <summary>Sizes the rect to the texture's size.</summary>
        public override void SetNativeSize()
        {
            var tex = mainTexture;
            if (tex == null)
                return;
            rectTransform.anchorMax = rectTransform.anchorMin;
            rectTransform.sizeDelta = new Vector2(tex.width, tex.height);
        }
    }
}
