// Stand-in for Unity's uGUI UnityEngine.UI.Text (the engine is the host and is not rebuilt here).
namespace UnityEngine.UI
{
    /// <summary>
    /// Legacy UI text: keeps the string and the font settings, and lays the text out through the
    /// engine's TextGenerator when it builds its mesh.
    /// </summary>
    public class Text : MaskableGraphic
    {
        [SerializeField] protected string m_Text = string.Empty;
        [SerializeField] private Font m_Font;
        [SerializeField] private int m_FontSize = 14;
        [SerializeField] private FontStyle m_FontStyle = FontStyle.Normal;
        [SerializeField] private bool m_BestFit;
        [SerializeField] private int m_MinSize = 10;
        [SerializeField] private int m_MaxSize = 40;
        [SerializeField] private TextAnchor m_Alignment = TextAnchor.UpperLeft;
        [SerializeField] private bool m_RichText = true;
        [SerializeField] private HorizontalWrapMode m_HorizontalOverflow = HorizontalWrapMode.Wrap;
        [SerializeField] private VerticalWrapMode m_VerticalOverflow = VerticalWrapMode.Truncate;
        [SerializeField] private float m_LineSpacing = 1f;

        private TextGenerator m_TextCache;
        private TextGenerator m_TextCacheForLayout;

        /// <summary>Set while the mesh is being built, so a font texture rebuild does not dirty it again.</summary>
        [System.NonSerialized] protected bool m_DisableFontTextureRebuiltCallback;

        protected Text()
        {
            useLegacyMeshGeneration = false;
        }

        public TextGenerator cachedTextGenerator => m_TextCache ??= new TextGenerator();

        public TextGenerator cachedTextGeneratorForLayout => m_TextCacheForLayout ??= new TextGenerator();

        public Font font
        {
            get => m_Font;
            set
            {
                if (m_Font == value)
                    return;
                // Unity also moves the text from the old font to the new one in its font update
                // tracker, so that a font texture rebuild redraws the text; this stub does no
                // tracking.
                m_Font = value;
                SetAllDirty();
            }
        }

        /// <summary>The text shown; setting null shows nothing.</summary>
        public virtual string text
        {
            get => m_Text;
            set
            {
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(m_Text))
                        return;
                    m_Text = "";
                    SetVerticesDirty();
                }
                else if (m_Text != value)
                {
                    m_Text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
            }
        }

        public bool supportRichText
        {
            get => m_RichText;
            set
            {
                if (m_RichText == value)
                    return;
                m_RichText = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public bool resizeTextForBestFit
        {
            get => m_BestFit;
            set
            {
                if (m_BestFit == value)
                    return;
                m_BestFit = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public int resizeTextMinSize
        {
            get => m_MinSize;
            set
            {
                if (m_MinSize == value)
                    return;
                m_MinSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public int resizeTextMaxSize
        {
            get => m_MaxSize;
            set
            {
                if (m_MaxSize == value)
                    return;
                m_MaxSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public TextAnchor alignment
        {
            get => m_Alignment;
            set
            {
                if (m_Alignment == value)
                    return;
                m_Alignment = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public int fontSize
        {
            get => m_FontSize;
            set
            {
                if (m_FontSize == value)
                    return;
                m_FontSize = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public HorizontalWrapMode horizontalOverflow
        {
            get => m_HorizontalOverflow;
            set
            {
                if (m_HorizontalOverflow == value)
                    return;
                m_HorizontalOverflow = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public FontStyle fontStyle
        {
            get => m_FontStyle;
            set
            {
                if (m_FontStyle == value)
                    return;
                m_FontStyle = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public float lineSpacing
        {
            get => m_LineSpacing;
            set
            {
                if (m_LineSpacing == value)
                    return;
                m_LineSpacing = value;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        /// <summary>Pixels per unit of the canvas the text is on (1 without a canvas).</summary>
        public float pixelsPerUnit
        {
            get
            {
                // Unity gives the canvas scale factor only when there is no font or the font is
                // dynamic. For any other font it gives the font's own size divided by fontSize, or
                // 1 when either is zero or less. This stub always gives the scale factor.
                var localCanvas = GetComponentInParent<Canvas>();
                return localCanvas != null ? localCanvas.scaleFactor : 1f;
            }
        }

        /// <summary>The settings the generator lays the text out with inside the given extents.</summary>
        public TextGenerationSettings GetGenerationSettings(Vector2 extents)
        {
            var settings = new TextGenerationSettings();
            settings.generationExtents = extents;
            // Unity copies fontSize and the best-fit bounds only when the font is dynamic; this
            // stub always copies them.
            settings.fontSize = m_FontSize;
            settings.resizeTextMinSize = m_MinSize;
            settings.resizeTextMaxSize = m_MaxSize;
            settings.textAnchor = m_Alignment;
            settings.scaleFactor = pixelsPerUnit;
            settings.color = color;
            settings.font = m_Font;
            settings.pivot = rectTransform != null ? rectTransform.pivot : new Vector2(0.5f, 0.5f);
            settings.richText = m_RichText;
            settings.lineSpacing = m_LineSpacing;
            settings.fontStyle = m_FontStyle;
            settings.resizeTextForBestFit = m_BestFit;
            settings.updateBounds = false;
            settings.horizontalOverflow = m_HorizontalOverflow;
            settings.verticalOverflow = m_VerticalOverflow;
            return settings;
        }

        /// <summary>Lays the text out in the rect and adds a quad per character.</summary>
        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (font == null)
                return;
            m_DisableFontTextureRebuiltCallback = true;
            var extents = rectTransform.rect.size;
            var settings = GetGenerationSettings(extents);
            cachedTextGenerator.PopulateWithErrors(text, settings, gameObject);
            var verts = cachedTextGenerator.verts;
            var unitsPerPixel = 1 / pixelsPerUnit;
            var vertCount = verts.Count;
            // Unity first shifts every quad by the offset that snaps the first vertex to a pixel,
            // when that offset is not zero; this stub keeps the generator's positions, only scaled
            // by unitsPerPixel.
            toFill.Clear();
            var quad = new UIVertex[4];
            for (var i = 0; i < vertCount; ++i)
            {
                var tempVertsIndex = i & 3;
                quad[tempVertsIndex] = verts[i];
                quad[tempVertsIndex].position *= unitsPerPixel;
                if (tempVertsIndex == 3)
                    toFill.AddUIVertexQuad(quad);
            }
            m_DisableFontTextureRebuiltCallback = false;
        }

        public virtual float preferredWidth
        {
            get
            {
                var settings = GetGenerationSettings(Vector2.zero);
                return cachedTextGeneratorForLayout.GetPreferredWidth(m_Text, settings) / pixelsPerUnit;
            }
        }

        public virtual float preferredHeight
        {
            get
            {
                var settings = GetGenerationSettings(new Vector2(GetPixelAdjustedRect().size.x, 0.0f));
                return cachedTextGeneratorForLayout.GetPreferredHeight(m_Text, settings) / pixelsPerUnit;
            }
        }
    }
}
