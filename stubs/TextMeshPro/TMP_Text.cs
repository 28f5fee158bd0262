// Stand-in for TextMeshPro's TMPro.TMP_Text, a Unity text plug-in (the engine is the host and is not rebuilt here).
namespace TMPro
{
    /// <summary>
    /// Base of the TextMeshPro texts: keeps the text, font size, alignment, wrapping and font
    /// material; changing them marks the graphic dirty. Glyphs are not laid out here.
    /// </summary>
    public abstract class TMP_Text : UnityEngine.UI.MaskableGraphic
    {
        [UnityEngine.SerializeField] protected string m_text;
        [UnityEngine.SerializeField] protected float m_fontSize = 36;
        [UnityEngine.SerializeField] protected TextAlignmentOptions m_textAlignment = TextAlignmentOptions.TopLeft;
        [UnityEngine.SerializeField] protected bool m_enableWordWrapping = true;
        protected UnityEngine.Material m_fontMaterial;

        public virtual string text
        {
            get => m_text;
            set
            {
                if (m_text == value)
                    return;
                m_text = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public float fontSize
        {
            get => m_fontSize;
            set
            {
                if (m_fontSize == value)
                    return;
                m_fontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TextAlignmentOptions alignment
        {
            get => m_textAlignment;
            set
            {
                if (m_textAlignment == value)
                    return;
                m_textAlignment = value;
                SetVerticesDirty();
            }
        }

        public bool enableWordWrapping
        {
            get => m_enableWordWrapping;
            set
            {
                if (m_enableWordWrapping == value)
                    return;
                m_enableWordWrapping = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>The material the text is drawn with; until one is set, the graphic's material.</summary>
        public virtual UnityEngine.Material fontMaterial
        {
            get => m_fontMaterial != null ? m_fontMaterial : material;
            set
            {
                if (m_fontMaterial == value)
                    return;
                m_fontMaterial = value;
                SetMaterialDirty();
            }
        }
    }
}
