/*
 * Renders text with inline images. Each <quad .../> tag is laid out by the text generator as a
 * placeholder glyph. That glyph's vertices are left out of the mesh, and a child Image is placed
 * over its spot in LateUpdate. OnPopulateMesh parses the tags into pooled QuadInfo entries keyed
 * by character position and records each image's place from the generated vertices. It lowers each
 * line that holds an image by an amount that grows with the image height, then adds link boxes and
 * underlines. mHaveChange passes work from the mesh pass to UpdateQuad, and clicks inside a link
 * box go to RichTextLinkRegister.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using GARBEZO.UI;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;

namespace UI
{
    
    
    public class EmojiText : GARBEZOText, IPointerClickHandler
    {
        /// <summary>
        /// Layout of one image, computed in OnPopulateMesh and applied in UpdateQuad. pos is the
        /// image centre in the text's local space, vertPosY is the y of the placeholder's anchor
        /// vertex, used to match images and glyphs on the same line, and offsetY is how far that
        /// line is lowered.
        /// </summary>
        private class QuadRectInfo
        {
            public float offsetY;

            public float vertPosY;

            public Vector2 size;

            public Vector2 pos;
        }

        /// <summary>
        /// Parsed attributes of one quad tag plus the display key its image resolves to. Instances
        /// come from GenericPool and are reused across rebuilds, so info and the key persist from
        /// earlier text.
        /// </summary>
        private class QuadInfo
        {
            public float size;

            public float width;

            public float height;

            public float offsetX;

            public float offsetY;

            public string info = string.Empty;

            public readonly QuadRectInfo RectInfo = new QuadRectInfo();

            private string mDisplayKey;

            /// <summary>
            /// Width follows the tag's width-to-height ratio: size 30 with width=2 and height=1
            /// gives a 60 by 30 image.
            /// </summary>
            public float SizeX => size * (width / height);

            public float SizeY => size;

            /// <summary>
            /// Resolves content to a display key. A numeric id is looked up in the CTextImage table
            /// and its Image is used; otherwise a string starting with DK_ is kept as the key when
            /// it maps to a non-empty asset path. info is stored even when both fail, and the key
            /// is then null.
            /// </summary>
            public bool Set(string content)
            {
                info = content;

                if (int.TryParse(content, out var id))
                {
                    var cfg = GameCommon.Cfg.CTextImage.I(id);
                    if (cfg != null)
                    {
                        mDisplayKey = cfg.Image;
                        return true;
                    }
                }

                if (content.StartsWith("DK_", System.StringComparison.Ordinal))
                {
                    var path = GARBEZO.DisplayKeyExtension.ToDisplayKeyAssetPath(content);
                    if (path != null && path.Length > 0)
                    {
                        mDisplayKey = content;
                        return true;
                    }
                }

                mDisplayKey = null;

                return false;
            }

            /// <summary>
            /// With no key the sprite is cleared rather than left from an earlier quad, since image
            /// objects are reused by position.
            /// </summary>
            public void SetImage(Image image)
            {
                if (string.IsNullOrEmpty(mDisplayKey))
                {
                    image.sprite = null;
                    return;
                }

                UIHelper.SetImageWithDisplayKey(image, mDisplayKey, false);
            }

            public void Clear()
            {
                info = string.Empty;
                mDisplayKey = null;
            }
        }

        /// <summary>
        /// Matches each quad tag lazily, up to the first /&gt;; the same pattern counts tags in
        /// UpdateQuad and strips them before link parsing.
        /// </summary>
        private static readonly Regex SpriteTagRegex = new Regex(@"<quad.*?/>", RegexOptions.IgnoreCase);
        private static readonly Regex DisplayKeyRegex = new Regex(@"displaykey=\[([A-Za-z0-9,_]+)\]", RegexOptions.IgnoreCase);
        /// <summary>
        /// size, width and height accept an optional decimal part and a trailing %, while offsetx
        /// and offsety accept a leading minus but no %.
        /// </summary>
        private static readonly Regex SizeRegex = new Regex(@"size=(\d*\.?\d+%?)", RegexOptions.IgnoreCase);
        private static readonly Regex WidthRegex = new Regex(@"width=(\d*\.?\d+%?)", RegexOptions.IgnoreCase);
        private static readonly Regex HeightRegex = new Regex(@"height=(\d*\.?\d+%?)", RegexOptions.IgnoreCase);
        private static readonly Regex OffsetXRegex = new Regex(@"offsetx=([-]?\d+(\.\d+)?)", RegexOptions.IgnoreCase);
        private static readonly Regex OffsetYRegex = new Regex(@"offsety=([-]?\d+(\.\d+)?)", RegexOptions.IgnoreCase);
        /// <summary>
        /// Removes bold, italic, size, color and material tags so tag positions are counted without
        /// them; quad tags are kept.
        /// </summary>
        private static readonly Regex PurifyRegex = new Regex(@"<b>|</b>|<i>|</i>|<size=.*?>|</size>|<color=.*?>|</color>|<material=.*?>|</material>", RegexOptions.IgnoreCase);

        /// <summary>
        /// Shared by every instance to lay out the underline glyph; it is only filled and read
        /// within MeshUnderLine.
        /// </summary>
        private static TextGenerator sUnderlineTextGenerator;

        private float mTime = 0;

        /// <summary>
        /// Set on each mesh rebuild and cleared once UpdateQuad has placed the images.
        /// </summary>
        private bool mHaveChange = false;

        /// <summary>
        /// Maps a quad's character position, with every earlier quad tag counted as one character,
        /// to its entry in QuadInfos.
        /// </summary>
        private readonly Dictionary<int, int> QuadIndexDict = new Dictionary<int, int>();

        private readonly List<QuadInfo> QuadInfos = new List<QuadInfo>();

        /// <summary>
        /// Child images, one per quad tag, refilled from the hierarchy before each placement pass.
        /// </summary>
        private readonly List<Image> ImageObjects = new List<Image>();

        private readonly List<RichTextLinkInfo> HyperLinkInfos = new List<RichTextLinkInfo>();

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            if (font == null)
            {
                return;
            }
            mHaveChange = true;

            // Quad and link info are rebuilt from the purified text before the generator runs, but
            // the generator itself still receives the full text.
            var pureText = PurifyRegex.Replace(text, string.Empty);

            UpdateQuadInfo(pureText);
            RefreshHrefInfo(pureText);

            // Suppresses the base class's font-texture-rebuilt handling while the generator runs;
            // it is turned back on at the end of the mesh pass.
            m_DisableFontTextureRebuiltCallback = true;
            IList<UIVertex> verts;
            var unitsPerPixel = 1 / pixelsPerUnit;
            int vertCount;

            if (NeedBestFit)
            {
                BestFit();
            }
            else
            {
                var size = rectTransform.rect.size;
                var setting = GetGenerationSettings(size);
                cachedTextGenerator.PopulateWithErrors(text, setting, gameObject);
            }

            // Vertices are read from cachedTextGenerator whichever branch filled it; every glyph
            // is four consecutive vertices.
            verts = cachedTextGenerator.verts;
            unitsPerPixel = 1 / pixelsPerUnit;
            vertCount = verts.Count;
            if (vertCount <= 0)
            {
                toFill.Clear();
                return;
            }

            // Pixel snapping: the first vertex is snapped and the same shift is applied to every
            // vertex.
            var roundingOffset = new Vector2(verts[0].position.x, verts[0].position.y) * unitsPerPixel;
            roundingOffset = PixelAdjustPoint(roundingOffset) - roundingOffset;
            toFill.Clear();

            var imageOffset = 0;                    //当前填满了几个图片
            var lastImageIconOffset = 0;            //当前有几个图片不在图文混排中

            // First pass: finds the placeholder glyphs of quad tags and records where each image
            // goes; nothing is added to the mesh yet.
            for (var i = 0; i < vertCount; ++i)
            {
                //当前图文混排判断的偏移
                var tempOffset = (i / 4) - imageOffset;

                // tempOffset is the glyph's character position once degenerate glyphs are
                // discounted; with one zero-size glyph before it, glyph 5 is looked up as position
                // 4.
                if (!QuadIndexDict.TryGetValue(tempOffset, out var index))
                {
                    //画 Italic 会出现错误，没有正确设置偏移点
                    if (i % 4 == 3)
                    {
                        // A glyph whose span from vertex 1 to vertex 3 is below 1e-6 on either
                        // axis takes no character slot, so later glyphs shift back by one.
                        var anchor = verts[i].position;
                        var italic = verts[i - 2].position - anchor;
                        if (italic.x < 1e-6f || italic.y < 1e-6f)
                        {
                            imageOffset++;
                        }
                    }
                    continue;
                }

                var quad = QuadInfos[index];

                if (i % 4 == 3)
                {
                    // The placeholder's fourth vertex is taken as the image's corner, and pos adds
                    // half the image size to it to get the centre.
                    var anchor = verts[i].position;
                    anchor *= unitsPerPixel;
                    anchor.x += roundingOffset.x;
                    anchor.y += roundingOffset.y;

                    // With best fit, offsets scale by the fitted size over fontSize; for example,
                    // 24/30 gives 0.8.
                    var resizeRate = resizeTextForBestFit ? cachedTextGenerator.fontSizeUsedForBestFit / (float)fontSize : 1f;
                    var size = resizeTextForBestFit ? cachedTextGenerator.fontSizeUsedForBestFit : fontSize;
                    // The line drop grows by a fifth of how far the image height exceeds the font
                    // size plus 2. SizeY 40 at font 30 gives (40-30-2)*0.2+1 = 2.6, then times
                    // unitsPerPixel and lineSpacing; SizeY 20 gives -1.4, which is clamped to 0.
                    var adjustValue = (quad.SizeY * resizeRate - size - 2) * 0.2f + 1;
                    var offsetY = adjustValue * unitsPerPixel * lineSpacing;
                    quad.RectInfo.offsetY = Mathf.Max(0, offsetY);
                    quad.RectInfo.vertPosY = anchor.y;

                    var newSize = new Vector2(quad.SizeX, quad.SizeY);
                    quad.RectInfo.size = newSize;
                    quad.RectInfo.pos = new Vector2(anchor.x, anchor.y) + new Vector2(newSize.x / 2f, newSize.y / 2f);
                    // Tag offsets are scaled in place; UpdateQuadInfo rewrites them from the tag
                    // on every rebuild, so the scaling does not pile up.
                    quad.offsetX *= resizeRate;
                    quad.offsetY *= resizeRate;
                }
            }
            // Equalises the drop of images on the same line before text vertices read it.
            ResetOffsetY();
            //填充Mesh
            using (GARBEZO.UI.Utility.AcquireUIVertexArrayLength4(out var vs, false))
            {
                // Second pass: copies only ordinary glyphs into the mesh and skips placeholder
                // glyphs so the child images show in their place; lastImageIconOffset repeats the
                // first pass's degenerate-glyph counting.
                for (var i = 0; i < vertCount; ++i)
                {
                    var index = i / 4;
                    if (!QuadIndexDict.ContainsKey(index - lastImageIconOffset))
                    {
                        //文本
                        var stepRemainder = i & 3;
                        vs[stepRemainder] = verts[i];
                        vs[stepRemainder].position *= unitsPerPixel;
                        vs[stepRemainder].position.x += roundingOffset.x;
                        vs[stepRemainder].position.y += roundingOffset.y;
                        // Once all four vertices of a glyph are in vs, the whole glyph is lowered
                        // by the drop of the image on its line, found from its fourth vertex.
                        if (stepRemainder == 3)
                        {
                            var offsetY = GetOffsetY(vs[stepRemainder].position.y);
                            for (int j = 0; j < vs.Length; j++)
                            {
                                vs[j].position.y -= offsetY;
                            }
                            var italic = verts[i - 2].position - verts[i].position;
                            if (italic.x < 1e-6f || italic.y < 1e-6f)
                            {
                                lastImageIconOffset++;
                            }
                            toFill.AddUIVertexQuad(vs);
                        }
                    }
                }
                //添加超链接判定框
                RefreshHrefBox(toFill, vs);

                m_DisableFontTextureRebuiltCallback = false;
            }
        }

        /// <summary>
        /// Image placement runs here, reading the layout left by the latest OnPopulateMesh.
        /// </summary>
        private void LateUpdate()
        {
            UpdateQuad();
        }

        /// <summary>
        /// Returns the drop of the first image whose anchor y is within fontSize of y, or 0 for
        /// lines without images. After ResetOffsetY every image on a line has the same drop, so the
        /// first match serves.
        /// </summary>
        private float GetOffsetY(float y)
        {
            for (var i = 0; i < QuadInfos.Count; i++)
            {
                var quad = QuadInfos[i];
                if (Mathf.Abs(quad.RectInfo.vertPosY - y) < fontSize)
                {
                    return quad.RectInfo.offsetY;
                }
            }
            return 0;
        }

        /// <summary>
        /// Compares every pair of images. Two whose anchors are closer than the font size (the
        /// fitted size with best fit) count as one line, and both take the larger drop, so 2.6 and
        /// 0 become 2.6 and 2.6.
        /// </summary>
        private void ResetOffsetY()
        {
            var size = resizeTextForBestFit ? cachedTextGenerator.fontSizeUsedForBestFit : fontSize;
            for (var i = 0; i < QuadInfos.Count; i++)
            {
                for (var j = i + 1; j < QuadInfos.Count; j++)
                {
                    var quad = QuadInfos[i];
                    var quad2 = QuadInfos[j];
                    if (Mathf.Abs(quad2.RectInfo.vertPosY - quad.RectInfo.vertPosY) < size)
                    {
                        var offsetY = quad.RectInfo.offsetY > quad2.RectInfo.offsetY ? quad.RectInfo.offsetY : quad2.RectInfo.offsetY;
                        quad.RectInfo.offsetY = offsetY;
                        quad2.RectInfo.offsetY = offsetY;
                    }
                }
            }
        }

        /// <summary>
        /// With rich text off, every tracked child image is destroyed. DestroyImmediate is used
        /// whenever running in the editor, which includes edit mode, where Destroy cannot be used.
        /// </summary>
        private void UpdateQuad()
        {
            if (!supportRichText)
            {
                for (int i = ImageObjects.Count - 1; i > -1; --i)
                {
                    if (Application.isEditor)
                    {
                        DestroyImmediate(ImageObjects[i].gameObject);
                    }
                    else
                    {
                        Destroy(ImageObjects[i].gameObject);
                    }
                    ImageObjects.RemoveAt(i);
                }
                return;
            }

            if (!mHaveChange)
            {
                return;
            }

            // The image count follows the tags in text, while placement below follows QuadInfos
            // built from the purified text; the index check in the last loop covers a QuadInfos
            // list longer than the images.
            var count = SpriteTagRegex.Matches(text).Count;
            // Replaces the list contents with every Image under this object, inactive ones
            // included, so images from earlier runs are reused.
            GetComponentsInChildren(true, ImageObjects);
            if (ImageObjects.Count < count)
            {
                for (int i = ImageObjects.Count; i < count; i++)
                {
                    // New images start disabled under this transform, with zero local position, no
                    // rotation and unit scale; they are enabled when placed.
                    var _imageObject = DefaultControls.CreateImage(default(DefaultControls.Resources));
                    _imageObject.layer = gameObject.layer;
                    var transform = _imageObject.transform as RectTransform;
                    if (transform)
                    {
                        transform.SetParent(rectTransform);
                        transform.anchoredPosition3D = Vector3.zero;
                        transform.localRotation = Quaternion.identity;
                        transform.localScale = Vector3.one;
                    }
                    var image = _imageObject.GetComponent<Image>();
                    image.enabled = false;
                    ImageObjects.Add(image);
                }
            }
            // Images beyond the tag count are destroyed, walking backwards so RemoveAt keeps the
            // lower indices valid.
            for (int i = ImageObjects.Count - 1; i > -1; --i)
            {
                if (i >= count)
                {
                    if (Application.isEditor)
                    {
                        DestroyImmediate(ImageObjects[i].gameObject);
                    }
                    else
                    {
                        Destroy(ImageObjects[i].gameObject);
                    }
                    ImageObjects.RemoveAt(i);
                }
            }

            for (int i = 0; i < QuadInfos.Count; i++)
            {
                var quad = QuadInfos[i];
                if (i <= ImageObjects.Count - 1)
                {
                    var image = ImageObjects[i];
                    image.enabled = true;
                    image.rectTransform.sizeDelta = quad.RectInfo.size;
                    var rectT = image.rectTransform;
                    // Final position: the centre from the mesh pass, lowered by the line drop,
                    // then moved by the tag's offsetx and offsety.
                    var newPos = quad.RectInfo.pos - Vector2.up * quad.RectInfo.offsetY;
                    newPos += new Vector2(quad.offsetX, quad.offsetY);
                    rectT.localPosition = newPos;
                    quad.SetImage(image);
                }
            }

            mHaveChange = false;
        }

        /// <summary>
        /// The index map is cleared first, so with rich text off no position counts as a quad and
        /// every glyph is drawn.
        /// </summary>
        private void UpdateQuadInfo(string pureText)
        {
            QuadIndexDict.Clear();
            if (!supportRichText)
            {
                return;
            }

            int moveLen = 0;

            // Link markup is stripped from this local copy only; RefreshHrefInfo still gets the
            // caller's text with link markup.
            var linkReguster = Singleton<RichTextLinkRegister>.Instance;
            pureText = linkReguster.Purify(pureText, true);
            
            var coll = SpriteTagRegex.Matches(pureText);
            AdjustListCount(QuadInfos, coll.Count);
            for (int i = 0; i < coll.Count; i++)
            {
                var m = coll[i];

                // Each tag collapses to one character. For "ab<quad size=20/>c<quad/>", the first
                // tag (index 2, length 15) gets 2 and raises moveLen to 14, so the second, at
                // index 18, gets 4.
                var idx = m.Index - moveLen;
                moveLen += m.Length - 1;

                var value = m.Value;
                var keyMatch = DisplayKeyRegex.Match(value);
                var sizeMatch = SizeRegex.Match(value);
                // The value can end with %, read as a share of fontSize for size and of 1 for
                // width and height.
                var size = sizeMatch.Success ? ParseTagValue(sizeMatch.Groups[1].Value, fontSize) : fontSize;
                var widthMatch = WidthRegex.Match(value);
                var width = widthMatch.Success ? ParseTagValue(widthMatch.Groups[1].Value, 1) : 1;
                var heightMatch = HeightRegex.Match(value);
                var height = heightMatch.Success ? ParseTagValue(heightMatch.Groups[1].Value, 1) : 1;
                var offsetXMatch = OffsetXRegex.Match(value);
                var offsetX = offsetXMatch.Success ? ParseTagValue(offsetXMatch.Groups[1].Value, 1) : 0;
                var offsetYMatch = OffsetYRegex.Match(value);
                var offsetY = offsetYMatch.Success ? ParseTagValue(offsetYMatch.Groups[1].Value, 1) : 0;

                var quad = QuadInfos[i];
                quad.size = size;
                quad.width = width;
                quad.height = height;
                quad.offsetX = offsetX;
                quad.offsetY = offsetY;
                var invalid = false;
                if (keyMatch.Success)
                {
                    var info = keyMatch.Groups[1].Value;
                    // Set runs only when the key text differs from what this pooled entry last
                    // held. A failed lookup is logged with the object's hierarchy path, and the
                    // entry is not cleared.
                    if (quad.info != info && !quad.Set(info))
                    {
                        Singleton<SdkManager>.Instance.LogException(new System.ArgumentException(GARBEZO.Common.GetHierarchyPath(transform, null) + "'s emoji text quad parse failed: " + text));
                    }
                    invalid = true;
                }
                // Tags without a displaykey attribute get a cleared entry, so their image has no
                // sprite.
                if (!invalid)
                {
                    quad.Clear();
                }

                // Positions strictly increase from tag to tag, since each later tag's index is at
                // least one past the collapsed previous one, so Add meets no duplicate key.
                QuadIndexDict.Add(idx, i);
            }
        }
        
        /// <summary>
        /// '50%' with percentBase 30 gives 15, and '1.5' gives 1.5; the invariant culture makes '.'
        /// the decimal separator whatever the device locale.
        /// </summary>
        private static float ParseTagValue(string value, float percentBase)
        {
            if (value.EndsWith("%"))
            {
                return float.Parse(value.Substring(0, value.Length - 1), System.Globalization.CultureInfo.InvariantCulture) * 0.01f * percentBase;
            }
            return float.Parse(value, System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Grows or shrinks list to count, taking new items from GenericPool and returning removed
        /// ones to it from the end; items that stay are not reset.
        /// </summary>
        private static void AdjustListCount<T>(List<T> list, int count) where T : new()
        {
            if (list.Count < count)
            {
                for (int i = list.Count; i < count; i++)
                {
                    list.Add(GenericPool<T>.Get());
                }
            }
            else if (list.Count > count)
            {

                for (int i = list.Count - 1; i >= count; i--)
                {
                    GenericPool<T>.Release(list[i]);
                    list.RemoveAt(i);
                }
            }
        }

        /// <summary>
        /// 添加超链接框
        /// </summary>
        private void RefreshHrefBox(VertexHelper toFill, UIVertex[] verts)
        {
            // Link start and end indices are used directly as vertex indices into the mesh just
            // built, so a link starting past the last vertex gets no boxes.
            foreach (var href in HyperLinkInfos)
            {
                href.boxes.Clear();
                if (href.startIndex >= toFill.currentVertCount)
                {
                    continue;
                }

                //由于超链接信息是依据char来计算，因此需要将char的index转换到vert
                toFill.PopulateUIVertex(ref verts[0], href.startIndex);
                var pos = verts[0].position;
                var bounds = new Bounds(pos, Vector3.zero);
                for (int i = href.startIndex, m = href.endIndex; i < m; ++i)
                {
                    if (i >= toFill.currentVertCount)
                    {
                        break;
                    }

                    toFill.PopulateUIVertex(ref verts[0], i);
                    pos = verts[0].position;

                    //换行时新起一个超链接框
                    if (pos.x < bounds.min.x)
                    {
                        href.boxes.Add(new Rect(bounds.min, bounds.size));
                        bounds = new Bounds(pos, Vector3.zero);
                    }
                    else
                    {
                        bounds.Encapsulate(pos);
                    }
                }
                // The open box is always added at the end, so a link with any vertex in range has
                // at least one box.
                href.boxes.Add(new Rect(bounds.min, bounds.size));
            }

            // 根据超链接包围盒画下划线
            DrawUnderLine(toFill, verts);
        }

        /// <summary>
        /// Quad tags are removed before parsing; the previous link entries go back to the pool and
        /// Parse fills the list afresh.
        /// </summary>
        private void RefreshHrefInfo(string pureText)
        {
            var text = SpriteTagRegex.Replace(pureText, string.Empty);
            AdjustListCount(HyperLinkInfos, 0);

            var linkReguster = Singleton<RichTextLinkRegister>.Instance;
            linkReguster.Parse(text, HyperLinkInfos);
        }

        private void DrawUnderLine(VertexHelper vh, UIVertex[] verts)
        {
            // Each box gets a line along its bottom edge: endPos is the top-right corner moved
            // down by the box height, so both ends share box.min.y.
            foreach (var href in HyperLinkInfos)
            {
                foreach (var box in href.boxes)
                {
                    var height = box.height;
                    var startPos = new Vector3(box.min.x, box.min.y, 0);
                    var endPos = new Vector3(box.max.x, box.max.y, 0) - new Vector3(0, height, 0);
                    MeshUnderLine(vh, verts, startPos, endPos, href.color);
                }
            }
        }

        private static readonly Vector3[] TempPos = new Vector3[4];
        /// <summary>
        /// Draws the underline as a quad textured with the '￣' glyph under the same generation
        /// settings, so it samples the font texture. It extends 8 units past each end and 4 units
        /// below the line, and nothing is drawn unless the glyph yields exactly four vertices.
        /// </summary>
        private void MeshUnderLine(VertexHelper vh, UIVertex[] verts, Vector2 startPos, Vector2 endPos, Color lineColor)
        {
            var size = rectTransform.rect.size;
            var setting = GetGenerationSettings(size);

            if (sUnderlineTextGenerator == null)
            {
                sUnderlineTextGenerator = new TextGenerator();
            }
            sUnderlineTextGenerator.Populate("￣", setting);
            var underlineVerts = sUnderlineTextGenerator.verts;
            if (underlineVerts.Count == 4)
            {
                // Corner order follows the glyph's vertex order: 0 and 1 sit on the line, and 2
                // and 3 sit four units below.
                TempPos[0] = startPos + new Vector2(-8, 0);
                TempPos[3] = startPos + new Vector2(-8, -4);
                TempPos[2] = endPos + new Vector2(8, -4);
                TempPos[1] = endPos + new Vector2(8, 0);

                // verts is the caller's four-slot scratch array; the glyph's UVs are kept, and
                // only position and colour are replaced.
                for (int i = 0; i < 4; i++)
                {
                    verts[i] = underlineVerts[i];
                    verts[i].color = lineColor;
                    verts[i].position = TempPos[i];
                    verts[i].uv0 = underlineVerts[i].uv0;
                    verts[i].uv1 = underlineVerts[i].uv1;
                    verts[i].uv2 = underlineVerts[i].uv2;
                    verts[i].uv3 = underlineVerts[i].uv3;
                }
                vh.AddUIVertexQuad(verts);
            }
        }

        /// <summary>
        /// Converts the click to local space and hands the first link whose box contains it to the
        /// link register; a click outside every box does nothing.
        /// </summary>
        public void OnPointerClick(PointerEventData eventData)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(rectTransform, eventData.position, eventData.pressEventCamera, out var lp);
            foreach (var href in HyperLinkInfos)
            {
                foreach (var box in href.boxes)
                {
                    if (box.Contains(lp))
                    {
                        //找到这个位置对应的超链接，做超链接点击处理
                        var linkReguster = Singleton<RichTextLinkRegister>.Instance;
                        linkReguster.Link(href);
                        return;
                    }
                }
            }
        }
    }
}
