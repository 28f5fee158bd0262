// Stand-in for Unity's UnityEngine.TextGenerator (the engine is the host and is not rebuilt here; no font is rasterised here: text is laid out with plain metrics (a wide character is as wide as the font size, another half of it, a line 1.2 font sizes high), wrapped, aligned and fitted, and gives a quad per visible character).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class TextGenerator
    {
        private readonly List<UIVertex> m_Verts = new List<UIVertex>();
        private readonly List<UICharInfo> m_Chars = new List<UICharInfo>();
        private readonly List<UILineInfo> m_Lines = new List<UILineInfo>();

        public TextGenerator() { }
        /// <summary>
        /// initialCapacity is ignored here, while Unity uses it to pre-size its buffers.
        /// </summary>
        public TextGenerator(int initialCapacity) { }

        public IList<UIVertex> verts => m_Verts;
        public IList<UICharInfo> characters => m_Chars;
        public IList<UILineInfo> lines => m_Lines;
        public int vertexCount => m_Verts.Count;
        public int characterCount => m_Chars.Count;
        public int lineCount => m_Lines.Count;
        public int fontSizeUsedForBestFit { get; private set; }
        public Rect rectExtents { get; private set; }

        public void GetCharacters(List<UICharInfo> characters) { characters.Clear(); characters.AddRange(m_Chars); }
        public void Invalidate() { m_Verts.Clear(); m_Chars.Clear(); m_Lines.Clear(); }

        /// <summary>
        /// The context object is ignored and no error is ever logged here, unlike Unity, which logs
        /// generation errors against that object.
        /// </summary>
        public bool PopulateWithErrors(string str, TextGenerationSettings settings, GameObject context) => Populate(str, settings);

        public bool Populate(string str, TextGenerationSettings settings)
        {
            int size = settings.fontSize;
            if (settings.resizeTextForBestFit)
            {
                size = settings.resizeTextMinSize;
                for (int s = settings.resizeTextMaxSize; s >= settings.resizeTextMinSize; s--)
                {
                    Layout(str, settings, s, out float w, out float h);
                    if (Fits(settings, w, h)) { size = s; break; }
                }
            }
            fontSizeUsedForBestFit = size;
            Build(str, settings, size);
            return true;
        }

        public float GetPreferredWidth(string str, TextGenerationSettings settings)
        {
            settings.horizontalOverflow = HorizontalWrapMode.Overflow;
            Layout(str, settings, settings.fontSize, out float w, out _);
            return w;
        }

        public float GetPreferredHeight(string str, TextGenerationSettings settings)
        {
            settings.verticalOverflow = VerticalWrapMode.Overflow;
            Layout(str, settings, settings.fontSize, out _, out float h);
            return h;
        }

        private static bool Fits(TextGenerationSettings s, float w, float h)
            => (s.generationExtents.y <= 0f || h <= s.generationExtents.y) && (s.horizontalOverflow == HorizontalWrapMode.Wrap || s.generationExtents.x <= 0f || w <= s.generationExtents.x);

        private static float Advance(char c, int size) => c == '\n' ? 0f : c >= 0x2E80 ? size : size * 0.5f;
        private static int LineHeight(TextGenerationSettings s, int size) => Mathf.RoundToInt(size * 1.2f * (s.lineSpacing == 0f ? 1f : s.lineSpacing));

        // Breaks the text into lines: each item is (index of the character, its x in the line, its width, its line).
        private static List<(int index, float x, float width, int line)> Layout(string str, TextGenerationSettings s, int size, out float width, out float height)
        {
            var result = new List<(int, float, float, int)>();
            str ??= "";
            float x = 0f, maxX = 0f;
            int line = 0, lineStart = 0;
            bool wrap = s.horizontalOverflow == HorizontalWrapMode.Wrap && s.generationExtents.x > 0f;
            for (int i = 0; i < str.Length; i++)
            {
                char c = str[i];
                // Any '<' with a later '>' is taken as a tag and gets zero width here, whatever
                // lies between them, unlike Unity, which shows a tag it does not recognise as
                // plain text.
                if (s.richText && c == '<')
                {
                    int close = str.IndexOf('>', i);
                    if (close > i)
                    {
                        for (int k = i; k <= close; k++) result.Add((k, x, 0f, line));
                        i = close;
                        continue;
                    }
                }
                float adv = Advance(c, size);
                if (c == '\n' || (wrap && x + adv > s.generationExtents.x && i > lineStart))
                {
                    maxX = Mathf.Max(maxX, x);
                    line++;
                    x = 0f;
                    lineStart = i;
                }
                result.Add((i, x, adv, line));
                x += adv;
            }
            maxX = Mathf.Max(maxX, x);
            width = maxX;
            height = str.Length == 0 ? 0f : (line + 1) * LineHeight(s, size);
            return result;
        }

        private void Build(string str, TextGenerationSettings s, int size)
        {
            Invalidate();
            var laid = Layout(str, s, size, out _, out float height);
            int lh = LineHeight(s, size);
            int lineTotal = laid.Count == 0 ? 0 : laid[laid.Count - 1].line + 1;
            if (s.verticalOverflow == VerticalWrapMode.Truncate && s.generationExtents.y > 0f)
            {
                lineTotal = Mathf.Min(lineTotal, (int)(s.generationExtents.y / lh));
                height = lineTotal * lh;
            }
            var lineWidths = new float[lineTotal];
            foreach (var ch in laid) if (ch.line < lineTotal) lineWidths[ch.line] = Mathf.Max(lineWidths[ch.line], ch.x + ch.width);

            var ext = s.generationExtents;
            float left = -s.pivot.x * ext.x, top = (1f - s.pivot.y) * ext.y;
            int anchor = (int)s.textAnchor;
            float vAlign = anchor / 3 == 0 ? 0f : anchor / 3 == 1 ? 0.5f : 1f, hAlign = anchor % 3 == 0 ? 0f : anchor % 3 == 1 ? 0.5f : 1f;
            float y0 = top - (ext.y - height) * vAlign;
            rectExtents = new Rect(left, y0 - height, ext.x, height);
            int lastLine = -1;
            foreach (var ch in laid)
            {
                if (ch.line >= lineTotal) break;
                float lineTop = y0 - ch.line * lh;
                if (ch.line != lastLine)
                {
                    m_Lines.Add(new UILineInfo { startCharIdx = m_Chars.Count, height = lh, topY = lineTop, leading = lh - size });
                    lastLine = ch.line;
                }
                float x = left + (ext.x - lineWidths[ch.line]) * hAlign + ch.x;
                m_Chars.Add(new UICharInfo { cursorPos = new Vector2(x, lineTop), charWidth = ch.width });
                if (ch.width <= 0f || char.IsWhiteSpace(str[ch.index])) continue;
                float bottom = lineTop - lh;
                AddVert(x, lineTop, s.color, 0f, 1f);
                AddVert(x + ch.width, lineTop, s.color, 1f, 1f);
                AddVert(x + ch.width, bottom, s.color, 1f, 0f);
                AddVert(x, bottom, s.color, 0f, 0f);
            }
        }

        private void AddVert(float x, float y, Color color, float u, float v)
        {
            var vert = UIVertex.simpleVert;
            vert.position = new Vector3(x, y, 0f);
            vert.color = color;
            vert.uv0 = new Vector4(u, v, 0f, 0f);
            m_Verts.Add(vert);
        }
    }
}
