/*
 * Turns bracketed tags in a UI text into inline sprite quads and clickable links, then edits the
 * generated mesh to place them. Setting the text, or reading it after base.text changed, runs
 * GetOutputText. That emits color and quad rich-text markup and fills pooled SpriteTagInfo and
 * HrefInfo lists, whose positions are builder positions times four. OnPopulateMesh then maps those
 * positions to generated vertices: DealSpriteTagInfo blanks each sprite quad's uv0 and records its
 * world corners, DealHrefInfo builds click boxes and underlines, and UpdateDrawSprite hands the
 * sprites, grouped by id, to the parent GARBEZOTextManager. OnPointerClick tests the boxes and
 * raises OnHrefClick.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace GARBEZO.UI
{
    /// <summary>
    /// Text in which [id#name] tags become inline sprites (id 0 or more) or clickable links
    /// (negative id). Sprites are drawn through the GARBEZOTextManager found in a parent.
    /// </summary>
    [ExecuteInEditMode()]
    public class GARBEZORichText : GARBEZOText, IPointerClickHandler
    {
        /// <summary>
        /// Group 1 is an optional minus and any run of digits, possibly none; group 2 is the
        /// shortest name up to the first ']'. "[3#smile]" gives "3" and "smile". "[-5#shop]" gives
        /// -5, a link. "[#x]" and "[-#x]" both give id 0, which is a sprite.
        /// </summary>
        private static readonly Regex m_inputTagRegex = new Regex(@"\[(\-{0,1}\d{0,})#(.+?)\]", RegexOptions.Singleline);
        /// <summary>
        /// Pooled sprite entries from the last parse; they go back to GenericPool before every
        /// reparse and on disable.
        /// </summary>
        private List<SpriteTagInfo> m_spriteInfo = new List<SpriteTagInfo>();
        /// <summary>
        /// Reused across parses; its Length is reset to 0 before each build.
        /// </summary>
        private StringBuilder m_textBuilder = new StringBuilder();

        private UIVertex m_tempVertex = UIVertex.simpleVert;
        /// <summary>
        /// Ordinal prefilter: input without '[' skips the regex and is returned unchanged.
        /// </summary>
        private const string Regex_Tag = "[";

        private GARBEZOTextManager m_inlineManager;
        /// <summary>
        /// Sprite ids sent to the manager by the last UpdateDrawSprite, kept so they can later be
        /// cleared with a null list.
        /// </summary>
        private List<int> m_lastRenderIndexs = new List<int>();

        /// <summary>
        /// For each character the generator reports, the index of the visible quad it maps to.
        /// DealSpriteTagInfo fills it and DealHrefInfo reads it.
        /// </summary>
        private List<int> m_CharactorPos = new List<int>();
        private List<UICharInfo> m_Characters = new List<UICharInfo>();

        /// <summary>
        /// The quad tag size is fontSize * quadScale; with fontSize 20 it is 24.
        /// </summary>
        [UnityEngine.SerializeField]
        [UnityEngine.Tooltip("quad scale relative to fontsize")]
        public float quadScale = 1.2f;

        /// <summary>
        /// WithoutUnderLine skips DrawHrefUnderline. KeepColor leaves link text uncolored and
        /// unbracketed and draws underlines in the graphic's own color.
        /// </summary>
        [SerializeField] public bool WithoutUnderLine = false;
        [SerializeField] public bool KeepColor = false;

        [System.Serializable]
        public class HrefClickEvent : UnityEvent<string, int> { }

        /// <summary>
        /// Raised by OnPointerClick with the link name and its positive id.
        /// </summary>
        public HrefClickEvent OnHrefClick = new HrefClickEvent();

        /// <summary>
        /// Pooled link entries. Boxes are local-space rectangles rebuilt on every mesh populate.
        /// </summary>
        readonly List<HrefInfo> _listHrefInfos = new List<HrefInfo>();


        /// <summary>
        /// Cached output text with tags replaced; preferredWidth and preferredHeight measure this,
        /// not the raw text.
        /// </summary>
        [SerializeField]
        [UnityEngine.TextArea(3, 10)]
        protected string _text = string.Empty;
        /// <summary>
        /// Raw text that _text was last built from; when it differs from base.text, the getter
        /// reparses.
        /// </summary>
        protected string _baseText = string.Empty;
        /// <summary>
        /// The getter returns the processed text, not what was assigned; base.text keeps the raw
        /// tagged string.
        /// </summary>
        public override string text
        {
            get
            {
                if (_baseText != base.text)
                {
                    _baseText = base.text;
                    _text = GetOutputText(_baseText);
                }
                return _text;
            }
            set
            {
                string old_text = base.text;
                // Clearing the text only dirties vertices if there was text before, and it never
                // dirties layout.
                if (string.IsNullOrEmpty(value))
                {
                    if (string.IsNullOrEmpty(old_text))
                        return;
                    base.text = value;
                    SetVerticesDirty();
                }
                else if (old_text != value)
                {
                    base.text = value;
                    SetVerticesDirty();
                    SetLayoutDirty();
                }
                // The text is reparsed even when the value is unchanged, and the pooled sprite and
                // link lists are rebuilt with it.
                _baseText = base.text;
                _text = GetOutputText(_baseText);
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            // Forced on, because the color and quad tags this class writes only take effect when
            // rich text is parsed.
            supportRichText = true;
            if (m_inlineManager == null)
            {
                m_inlineManager = GetComponentInParent<GARBEZOTextManager>();
            }
            // Rebuilds from _baseText, which stays empty until the text property has been read or
            // set.
            _text = GetOutputText(_baseText);
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Emptying both lists first sends UpdateDrawSprite into its empty branch, so the
            // manager drops every sprite id this text last drew.
            ReleaseSpriteTageInfo();
            ReleaseHrefInfos();
            UpdateDrawSprite();
        }

        protected override void Start()
        {
            base.Start();

            if (m_inlineManager == null)
            {
                m_inlineManager = GetComponentInParent<GARBEZOTextManager>();
            }

            // Called for its side effect of rebuilding the sprite and link lists; the returned
            // string is not stored here.
            GetOutputText(base.text);
            SetVerticesDirty();
            SetLayoutDirty();
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (font == null)
            {
                return;
            }

            base.OnPopulateMesh(toFill);

            // The font-texture-rebuilt callback is suppressed while the sprite and link passes
            // read and edit vertices.
            m_DisableFontTextureRebuiltCallback = true;
            // Sprites must run first, because DealSpriteTagInfo fills m_CharactorPos, which
            // DealHrefInfo indexes.
            DealSpriteTagInfo(toFill);
            DealHrefInfo(toFill);
            m_DisableFontTextureRebuiltCallback = false;

            // Runs after the vertex pass so the manager receives the world corners just written
            // into each SpriteTagInfo.
            UpdateDrawSprite();
        }

        public override void SetVerticesDirty()
        {
            base.SetVerticesDirty();

            if (m_inlineManager != null)
            {
                // The manager's sprite graphics are dirtied too, so any change that repopulates
                // this text also redraws its inline sprites.
                m_inlineManager.IterateAllSpriteGrahpic(
                    delegate(GARBEZOSpriteGraphic spriteGrahpic)
                    {
                        if (spriteGrahpic != null)
                        {
                            spriteGrahpic.SetVerticesDirty();
                        }
                    }
                );
            }
        }

        public override float preferredWidth
        {
            get
            {
                var settings = GetGenerationSettings(Vector2.zero);
                // Measures the processed _text, so raw tag characters never widen the layout.
                return cachedTextGeneratorForLayout.GetPreferredWidth(_text, settings) / pixelsPerUnit;
            }
        }

        public override float preferredHeight
        {
            get
            {
                // Width is bound to the current pixel-adjusted rect and height is left free, which
                // gives the wrapped height.
                var settings = GetGenerationSettings(new Vector2(GetPixelAdjustedRect().size.x, 0.0f));
                return cachedTextGeneratorForLayout.GetPreferredHeight(_text, settings) / pixelsPerUnit;
            }
        }


        public void OnPointerClick(PointerEventData eventData)
        {
            Vector2 lp;
            // Moves the screen point into this RectTransform's local space, the same space as the
            // vertex positions the boxes were built from.
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position,
                eventData.pressEventCamera, out lp);

            // The first box that contains the point wins; the event fires once and the scan stops.
            foreach (var hrefInfo in _listHrefInfos)
            {
                var boxes = hrefInfo.Boxes;
                for (var i = 0; i < boxes.Count; ++i)
                {
                    if (boxes[i].Contains(lp))
                    {
                        OnHrefClick.Invoke(hrefInfo.Name, hrefInfo.Id);
                        return;
                    }
                }
            }
        }

        private string GetOutputText(string inputText)
        {
            // Earlier entries return to their pools first, so every early return below leaves both
            // lists empty.
            ReleaseSpriteTageInfo();
            ReleaseHrefInfos();
            if (string.IsNullOrEmpty(inputText))
            {
                return string.Empty;
            }
            if (m_inlineManager == null)
            {
                m_inlineManager = GetComponentInParent<GARBEZOTextManager>();
            }
            if (m_inlineManager == null)
            {
                // Without a manager the tags stay in the text as typed.
                return inputText;
            }
            if (inputText.IndexOf(Regex_Tag, System.StringComparison.Ordinal) < 0)
            {
                return inputText;
            }

            m_textBuilder.Length = 0;
            int lastIndex = 0;
            foreach (Match match in m_inputTagRegex.Matches(inputText))
            {
                int spriteId = 0;
                // An empty or lone '-' prefix gives id 0. A digit run too large for int makes
                // Int32.Parse throw.
                if (!string.IsNullOrEmpty(match.Groups[1].Value) && !match.Groups[1].Value.Equals("-"))
                    spriteId = System.Int32.Parse(match.Groups[1].Value);
                string spriteName = match.Groups[2].Value;
                if (spriteId < 0)
                {
                    int startIndex = 0;
                    int endIndex = 0;
                    if (!KeepColor)
                    {
                        m_textBuilder.Append(inputText, lastIndex, match.Index - lastIndex);
                        m_textBuilder.Append("<color=#3E9C1A>");
                        // Positions are builder lengths times four, four vertices per character.
                        // With 5 characters in the builder when '[' is added and the name "go",
                        // StartIndex is 20 and EndIndex is 35; 35/4 is 8, the index of ']'.
                        startIndex = m_textBuilder.Length * 4;
                        m_textBuilder.Append("[").Append(match.Groups[2].Value).Append("]");
                        endIndex = m_textBuilder.Length * 4 - 1;
                        m_textBuilder.Append("</color>");
                    }
                    else
                    {
                        // With KeepColor the name goes in bare, with no brackets or color tag, and
                        // the range covers just the name.
                        m_textBuilder.Append(inputText, lastIndex, match.Index - lastIndex);
                        startIndex = m_textBuilder.Length * 4;
                        m_textBuilder.Append(match.Groups[2].Value);
                        endIndex = m_textBuilder.Length * 4 - 1;
                    }
                    var hrefInfo = GameCommon.Pool.GenericPool<HrefInfo>.Get();
                    // The stored id is positive: a tag of -5 reports id 5.
                    hrefInfo.Id = Mathf.Abs(spriteId);
                    hrefInfo.StartIndex = startIndex;
                    hrefInfo.EndIndex = endIndex;
                    hrefInfo.Name = match.Groups[2].Value;
                    _listHrefInfos.Add(hrefInfo);
                }
                else
                {
                    // For an unregistered id or name, lastIndex moves past the match and nothing
                    // is appended in this iteration.
                    if (m_inlineManager == null || !GARBEZOTextManager.IndexSpriteInfo.ContainsKey(spriteId) || !GARBEZOTextManager.IndexSpriteInfo[spriteId].ContainsKey(spriteName))
                    {
                        lastIndex = match.Index + match.Length;
                        continue;
                    }

                    // 获取精灵组
                    var spriteInformationGroup = GARBEZOTextManager.IndexSpriteInfo[spriteId][spriteName];
                    m_textBuilder.Append(inputText, lastIndex, match.Index - lastIndex);
                    // Marks the '<' of the quad tag; DealSpriteTagInfo divides by four to find the
                    // character the quad takes.
                    int index = m_textBuilder.Length * 4;
                    m_textBuilder.Append("<quad size=").Append(this.fontSize * quadScale).Append(" width=").Append(spriteInformationGroup.Width).Append(" />");

                    var spriteTagInfo = GameCommon.Pool.GenericPool<SpriteTagInfo>.Get();
                    spriteTagInfo.Index = index;
                    spriteTagInfo.Id = spriteId;
                    // UVs come from the first sprite of the group only.
                    spriteTagInfo.UVs = spriteInformationGroup.ListSpriteInfor[0].Uv;
                    // Offsets are fractions of Width, truncated to int: an XOffset of 0.25 with
                    // Width 40 gives 10.
                    spriteTagInfo.XOffset = (int)(spriteInformationGroup.XOffset * spriteInformationGroup.Width);
                    spriteTagInfo.YOffset = (int)(spriteInformationGroup.YOffset * spriteInformationGroup.Width);

                    m_spriteInfo.Add(spriteTagInfo);
                }
                lastIndex = match.Index + match.Length;
            }
            // Appends the text after the last tag; with no matches it copies the whole input.
            m_textBuilder.Append(inputText, lastIndex, inputText.Length - lastIndex);
            return m_textBuilder.ToString();
        }

        /// <summary>
        /// Last seen world position, lossy scale and rotation; because they start at zero, the
        /// first Update usually dirties the mesh.
        /// </summary>
        private Vector3 orginPos = Vector3.zero;
        private Vector3 orginScale = Vector3.zero;
        private Quaternion orginRoation;
        private void Update()
        {
            Vector3 OutPos = transform.position;
            Vector3 OutScale = transform.lossyScale;
            Quaternion roation = transform.rotation;

            // Sprite corners are kept in world space, so any transform change must repopulate the
            // mesh to refresh them.
            if (!orginPos.Equals(OutPos) || !orginScale.Equals(OutScale) || !roation.Equals(orginRoation))
            {
                SetVerticesDirty();
                orginPos.Set(OutPos.x, OutPos.y, OutPos.z);
                orginScale.Set(OutScale.x, OutScale.y, OutScale.z);
                orginRoation.Set(roation.x, roation.y, roation.z, roation.w);
            }
        }

        /// <summary>
        /// Builds m_CharactorPos, then finds each sprite's quad, zeroes its uv0 and stores the four
        /// world positions plus offsets in SpriteTagInfo.Pos.
        /// </summary>
        private void DealSpriteTagInfo(VertexHelper toFill)
        {
            var offset = -1;
            m_Characters.Clear();
            m_CharactorPos.Clear();
            cachedTextGenerator.GetCharacters(m_Characters);
            int charactorIndex = 0;
            int checkStringIndex = 0;
            // When the vertices cover all but about ten characters, each generator character is
            // taken to own a quad, one to one. For 12 characters and 8 vertices, (12-10)*4 = 8 <=
            // 8, so this path runs; below 10 characters it always runs.
            bool bAllChar = (m_Characters.Count - 10) * 4 <= toFill.currentVertCount;
            foreach (var charInfo in m_Characters)
            {
                m_CharactorPos.Add(charactorIndex);

                if (bAllChar)
                {
                    charactorIndex += 1;
                    checkStringIndex += 1;
                    continue;
                }

                if (checkStringIndex < _text.Length)
                {
                    // Otherwise zero-width ASCII characters and spaces are recorded with the
                    // current quad index but do not advance it.
                    if (Mathf.Approximately(charInfo.charWidth, 0f) && _text[checkStringIndex] <= 127)
                    {
                        checkStringIndex += 1;
                        continue;
                    }

                    if (_text[checkStringIndex] == ' ')
                    {
                        checkStringIndex += 1;
                        continue;
                    }

                    charactorIndex += 1;
                    checkStringIndex += 1;
                }
            }

            for (int i = 0; i < m_spriteInfo.Count; ++i)
            {
                var info = m_spriteInfo[i];
                var j = info.Index / 4;
                // A sprite past the mapped characters cuts _text at that position, and this entry
                // and all later ones are released.
                if (j > m_CharactorPos.Count - 1)
                {
                    if (_text.Length >= j)
                        _text = _text.Substring(0, j);

                    for (int j1 = m_spriteInfo.Count - 1; j1 >= i; j1--)
                    {
                        GameCommon.Pool.GenericPool<SpriteTagInfo>.Release(m_spriteInfo[j1]);
                        m_spriteInfo.RemoveAt(j1);
                    }

                    break;
                }
                // First vertex of the sprite's quad; the sprite is skipped unless all four
                // vertices are in the mesh.
                offset = m_CharactorPos[j] * 4;
                if (offset + 4 > toFill.currentVertCount)
                {
                    continue;
                }
                for (int k = offset; k < offset + 4; ++k)
                {
                    toFill.PopulateUIVertex(ref m_tempVertex, k);
                    m_tempVertex.uv0 = Vector2.zero;
                    var pos = Utility.TransformPoint2World(transform, m_tempVertex.position);
                    pos.x += info.XOffset;
                    pos.y += info.YOffset;
                    info.Pos[k - offset] = pos;
                    toFill.SetUIVertex(m_tempVertex, k);
                }
            }
        }

        /// <summary>
        /// Rebuilds each link's click boxes from the generated vertices, then draws the underlines.
        /// </summary>
        private void DealHrefInfo(VertexHelper toFill)
        {
            if (_listHrefInfos.Count > 0)
            {
                for (int i = 0; i < _listHrefInfos.Count; ++i)
                {
                    _listHrefInfos[i].Boxes.Clear();
                    // A link whose start lies beyond the mapped characters, or whose first vertex
                    // is not in the mesh, keeps empty Boxes.
                    if (_listHrefInfos[i].StartIndex / 4 >= m_CharactorPos.Count)
                    {
                        continue;
                    }
                    var startIndex = m_CharactorPos[_listHrefInfos[i].StartIndex / 4] * 4;
                    if (startIndex >= toFill.currentVertCount)
                    {
                        continue;
                    }

                    // 将超链接里面的文本顶点索引坐标加入到包围框
                    toFill.PopulateUIVertex(ref m_tempVertex, startIndex);
                    var pos = m_tempVertex.position;
                    var bounds = new Bounds(pos, Vector3.zero);
                    // StartIndex is a multiple of four, so (StartIndex+1)/4 equals StartIndex/4
                    // and the scan begins at the link's first vertex. It stops before the first
                    // vertex of the character at EndIndex/4, clamped to the last mapped character.
                    var total = m_CharactorPos[(_listHrefInfos[i].StartIndex + 1) / 4] * 4;
                    var count = m_CharactorPos[Mathf.Min(_listHrefInfos[i].EndIndex / 4, m_CharactorPos.Count - 1)] * 4;
                    for (int j = total; j < count; ++j)
                    {
                        if (j >= toFill.currentVertCount)
                        {
                            break;
                        }

                        toFill.PopulateUIVertex(ref m_tempVertex, j);
                        pos = m_tempVertex.position;
                        // When a link wraps after "ab", the next line's first vertex has a smaller
                        // x, so the box around "ab" is closed and a new one starts there.
                        if (pos.x < bounds.min.x) // 换行重新添加包围框
                        {
                            _listHrefInfos[i].Boxes.Add(new Rect(bounds.min, bounds.size));
                            bounds = new Bounds(pos, Vector3.zero);
                        }
                        else
                        {
                            bounds.Encapsulate(pos); // 扩展包围框
                        }
                    }
                    _listHrefInfos[i].Boxes.Add(new Rect(bounds.min, bounds.size));
                }
            }

            DrawHrefUnderline(toFill);
        }

        /// <summary>
        /// Adds one flat quad per click box along its lower edge, taking the other vertex fields
        /// from the first four vertices generated for "_".
        /// </summary>
        private void DrawHrefUnderline(VertexHelper toFill)
        {
            if (WithoutUnderLine)
            {
                return;
            }

            Vector2 extents = rectTransform.rect.size;
            var settings = GetGenerationSettings(extents);
            var textGenerator = GameCommon.Pool.GenericPool<TextGenerator>.Get();
            textGenerator.Invalidate();
            textGenerator.Populate("_", settings);
            var vertices = textGenerator.verts;
            using (Utility.AcquireUIVertexArrayLength4(out var verts))
            {

            for (int i = 0; i < _listHrefInfos.Count; ++i)
            {
                for (int k = 0; k < _listHrefInfos[i].Boxes.Count; ++k)
                {
                    var pos = GARBEZO.Utility.ListPool<Vector3>.Get();
                    pos.Add(_listHrefInfos[i].Boxes[k].position);
                    pos.Add(pos[0] + new Vector3(_listHrefInfos[i].Boxes[k].width, 0));
                    // Drawn upward from the box's minimum corner; with fontSize 20 the bar is 4
                    // units tall and as wide as the box.
                    pos.Add(pos[1] + new Vector3(0, fontSize * 0.2f));
                    pos.Add(pos[0] + new Vector3(0, fontSize * 0.2f));

                    for (int j = 0; j < 4; ++j)
                    {
                        verts[j] = vertices[j];
                        // Uses the graphic's color with KeepColor, otherwise a fixed color.
                        verts[j].color = KeepColor ? color : new Color(0.2431372f, 0.6117647f, 0.1019608f, 1.0f);
                        verts[j].position = pos[j];
                        if (j == 3)
                        {
                            toFill.AddUIVertexQuad(verts);
                        }
                    }
                    GARBEZO.Utility.ListPool<Vector3>.Release(pos);
                }
            }

            GameCommon.Pool.GenericPool<TextGenerator>.Release(textGenerator);
            }
        }

        /// <summary>
        /// Clears from the manager every sprite id this text last drew, without releasing the
        /// pooled entries.
        /// </summary>
        public void Clear()
        {
            if (m_lastRenderIndexs != null && m_inlineManager != null)
            {
                // 释放文本组件中渲染精灵的信息
                for (int i = 0; i < m_lastRenderIndexs.Count; ++i)
                {
                    m_inlineManager.UpdateTextInfo(this, m_lastRenderIndexs[i], null);
                }

                m_lastRenderIndexs.Clear();
            }
        }

        /// <summary>
        /// Sends the current sprites to the manager grouped by id, or clears the ids drawn last
        /// time when there are none.
        /// </summary>
        private void UpdateDrawSprite()
        {
            if (m_spriteInfo == null || m_spriteInfo.Count == 0)
            {
                if (m_lastRenderIndexs.Count > 0)
                {
                    for (int i = 0; i < m_lastRenderIndexs.Count; ++i)
                    {
                        m_inlineManager.UpdateTextInfo(this, m_lastRenderIndexs[i], null);
                    }

                    m_lastRenderIndexs.Clear();
                }
            }
            else
            {
                // The id list is rebuilt from scratch, and each distinct id is sent once with
                // every entry that shares it: ids 1, 2, 1 give two calls, with two entries and
                // one.
                m_lastRenderIndexs.Clear();
                int i = 0;
                while (i < m_spriteInfo.Count)
                {
                    if (!m_lastRenderIndexs.Contains(m_spriteInfo[i].Id))
                    {
                        m_inlineManager.UpdateTextInfo(this, m_spriteInfo[i].Id,
                             m_spriteInfo.FindAll(x => x.Id == m_spriteInfo[i].Id));
                        m_lastRenderIndexs.Add(m_spriteInfo[i].Id);
                    }
                    ++i;
                }
            }

            if (m_inlineManager != null)
            {
                m_inlineManager.UpdateRenderIndexs();
            }
        }

        /// <summary>
        /// Returns every sprite entry to its pool and empties the list; released entries must not
        /// be used afterward.
        /// </summary>
        private void ReleaseSpriteTageInfo()
        {
            for (int i = 0; i < m_spriteInfo.Count; ++i)
            {
                GameCommon.Pool.GenericPool<SpriteTagInfo>.Release(m_spriteInfo[i]);
            }

            m_spriteInfo.Clear();
        }

        private void ReleaseHrefInfos()
        {
            foreach (var info in _listHrefInfos)
            {
                GameCommon.Pool.GenericPool<HrefInfo>.Release(info);
            }
            _listHrefInfos.Clear();
        }
    }
}
