// Stand-in for Unity's UnityEngine.TextGenerationSettings (the engine is the host and is not rebuilt here).
using System;

namespace UnityEngine
{
    /// <summary>
    /// Unlike Unity's struct, this stub has no alignByGeometry or generateOutOfBounds fields.
    /// </summary>
    public struct TextGenerationSettings
    {
        public Font font;
        public Color color;
        public int fontSize;
        public float lineSpacing;
        public bool richText;
        public float scaleFactor;
        public FontStyle fontStyle;
        public TextAnchor textAnchor;
        public bool resizeTextForBestFit;
        public int resizeTextMinSize;
        public int resizeTextMaxSize;
        public bool updateBounds;
        public VerticalWrapMode verticalOverflow;
        public HorizontalWrapMode horizontalOverflow;
        public Vector2 generationExtents;
        public Vector2 pivot;
    }
}
