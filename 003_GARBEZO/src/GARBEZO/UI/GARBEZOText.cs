/*
 * A UI Text that resolves its content through LocalizationMgr and delays rebuilds while it is
 * hidden. Awake and the text setter look the value up as a localization key. If the lookup returns
 * the same string reference, the value is literal text; otherwise the key is kept so
 * RefreshLanguageContent can reload it. While mIsVisible is false, the dirty overrides and
 * UpdateGeometry only record DirtyFlags, and OnBecomeVisible replays them. OnPopulateMesh builds a
 * pixel-snapped mesh, and for cn or zh it uses a stepped font-size search in BestFit.
 */
using GARBEZO.Localization;
using System;
using System.Collections;
using System.Collections.Generic;
using UI;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Serialization;

namespace GARBEZO.UI
{
    /// <summary>
    /// 自定义的Text控件
    /// 增加了自动多语言转换功能
    /// 增加了判断控件是否可见功能，可见（Active）才会去刷新UI，否则不刷新UI
    /// </summary>
    public class GARBEZOText : Text, ITFWText, IChangeVisibilityListener
    {
        /// <summary>
        /// These bits record which rebuilds were asked for while the text was hidden. All is its
        /// own bit rather than the union of the others; OnBecomeVisible checks it first and, if it
        /// is set, calls only SetAllDirty.
        /// </summary>
        [Flags]
        private enum DirtyFlags : byte
        {
            None = 0,
            Vertices = 1 << 0, // 顶点坐标是原始的
            Material = 1 << 1, // 材质是原始的
            Layout = 1 << 2, // Layout是原始的
            All = 1 << 3 // 全部原始
        }
        
        /// <summary>
        /// Serialized key whose translation Awake writes into m_Text. The text setter clears it
        /// whenever the new value is not a key.
        /// </summary>
        [SerializeField] private string languageKey;
        
        /// <summary>
        /// Set by OnEnable and OnBecomeVisible, cleared by OnDisable and OnBecomeInvisible; every
        /// dirty override checks it before deferring.
        /// </summary>
        private bool mIsVisible;
        private DirtyFlags mDirtyFlags;
        
        protected override void Awake()
        {
            base.Awake();
            
            // 多语言设置
            if (!string.IsNullOrEmpty(languageKey))
            {
                var language = LocalizationMgr.Get(languageKey);
                // A lookup that returns the key's own reference counts as a miss, so the key
                // itself is shown without newline conversion. m_Text is assigned directly so the
                // overridden setter is bypassed.
                m_Text = ReferenceEquals(language, languageKey) ? languageKey : CorrectLanguageContent(language);
            }
        }

        protected override void OnEnable()
        {
            // Set before base.OnEnable, so the dirty calls made there reach the base instead of
            // being stored as flags.
            mIsVisible = true; // 只要是Active状态，那么就是可见状态
            base.OnEnable();
        }

        protected override void OnDisable()
        {
            base.OnDisable();
            // Cleared only after base.OnDisable, so that method's own dirty calls still go to the
            // base.
            mIsVisible = false;
        }

        protected override void OnDestroy()
        {
            AsyncReqId = 0;
            base.OnDestroy();
        }

        protected override void OnPopulateMesh(VertexHelper toFill)
        {
            // Without a font nothing is generated and toFill is left as it was.
            if (font == null)
            {
                return;
            }
            
            // We don't care if we the font Texture changes while we are doing our Update.
            // The end result of cachedTextGenerator will be valid for this instance.
            // Otherwise we can get issues like Case 619238.
            m_DisableFontTextureRebuiltCallback = true;
            
            IList<UIVertex> verts;

            // The custom search runs only when NeedBestFit holds. Otherwise the generator runs
            // once with settings built from the rect size, which still carry resizeTextForBestFit,
            // so Unity's own fitting applies.
            if (NeedBestFit)
            {
                BestFit();
            }
            else
            {
                var extents = rectTransform.rect.size;
                var settings = GetGenerationSettings(extents);
                cachedTextGenerator.PopulateWithErrors(text, settings, gameObject);
            }

            // Apply the offset to the vertices
            verts = cachedTextGenerator.verts;
            // Generator vertices are in pixels, and multiplying by 1/pixelsPerUnit converts them
            // to local units; with pixelsPerUnit 2 the factor is 0.5.
            var unitsPerPixel = 1 / pixelsPerUnit;
            var vertCount = verts.Count;

            if (vertCount <= 0)
            {
                toFill.Clear();
                return;
            }

            // 当控件大小为奇数的时候，并且锚点为建中时，图形渲染的位置是处于两个像素的正中心
            // 导致这个图形会有一个明显的模糊效果，通过对角定点的修改，让这个图形的渲染位置处于
            // 精准的像素边缘。
            Vector2 roundingOffset = new Vector2(verts[0].position.x, verts[0].position.y) * unitsPerPixel;
            // The offset is the distance from the first vertex to its pixel-snapped spot, and it
            // is added to every vertex so the whole text shifts together. If PixelAdjustPoint
            // moves 10.5 to 11, each x gets +0.5.
            roundingOffset = PixelAdjustPoint(roundingOffset) - roundingOffset;
            toFill.Clear();
            // data is a pooled four-vertex buffer that the using declaration releases when the
            // method ends.
            using var _ = Utility.AcquireUIVertexArrayLength4(out var data, false);
            if (roundingOffset != Vector2.zero)
            {
                for (var i = 0; i < vertCount; ++i)
                {
                    // i & 3 is i mod 4. The generator emits four vertices per glyph, so a quad is
                    // added on every fourth vertex, and a trailing partial quad is never added.
                    var tempVertsIndex = i & 3;
                    data[tempVertsIndex] = verts[i];
                    data[tempVertsIndex].position *= unitsPerPixel;
                    data[tempVertsIndex].position.x += roundingOffset.x;
                    data[tempVertsIndex].position.y += roundingOffset.y;
                    if (tempVertsIndex == 3)
                        toFill.AddUIVertexQuad(data);
                }
            }
            else
            {
                for (var i = 0; i < vertCount; ++i)
                {
                    var tempVertsIndex = i & 3;
                    data[tempVertsIndex] = verts[i];
                    data[tempVertsIndex].position *= unitsPerPixel;
                    if (tempVertsIndex == 3)
                        toFill.AddUIVertexQuad(data);
                }
            }

            // Turns the font texture rebuilt callback back on after it was switched off above.
            m_DisableFontTextureRebuiltCallback = false;
        }

        /// <summary>
        /// The text must be non-blank; IsNullOrWhiteSpace already covers the empty case.
        /// </summary>
        protected bool NeedBestFit => resizeTextForBestFit && !string.IsNullOrEmpty(text) &&
                                      !string.IsNullOrWhiteSpace(text) && LanguageIsContinuousWriting();

        private static bool LanguageIsContinuousWriting()
        {
            var currentLanguage = LocalizationMgr.CurrentLanguage;
            // Only the codes "cn" and "zh" take the custom BestFit path; every other language uses
            // the base generator settings.
            return currentLanguage is "cn" or "zh";
        }

        /// <summary>
        /// 复制Text的方法，因为原始方法是private访问权限
        /// </summary>
        protected void BestFit()
        {
            Vector2 extents = rectTransform.rect.size;

            var settings = GetGenerationSettings(extents);
            
            // Unity_Text控件的Best Fit功能，是通过二分法实现的
            var vertexCount = 0;
            var characterCount = 0;
            var iterationsPerStep = 5;
            var textHasValidBestFit = true;
            var min = settings.resizeTextMinSize;
            var max = settings.resizeTextMaxSize;
            var best = settings.fontSize;

            int stepSize = 5;
            // If the range is not a multiple of 5, 5 is added instead of rounding. For min 10 and
            // max 40, the range 30 gives stepCount 6. For max 42, the range 32 becomes 37 and
            // stepCount is 7. A range of 0 still yields stepCount 1 through Mathf.Max.
            int max_mi = max - min;
            // 当前有效文字范围不能被5整除的时候，就重新计算一下范围
            // 这样可以大大减少UI循环刷新的次数
            max_mi = max_mi % stepSize == 0 ? max_mi : max_mi + stepSize;
            var stepCount = Mathf.Max(max_mi / stepSize, 1);
            
            // 迭代次数限制
            for (int i = 0; i < iterationsPerStep; i++)
            {
                cachedTextGenerator.PopulateWithErrors(text, settings, gameObject);
            
                // 顶点数或字符数比上一次少时，停止迭代
                if (cachedTextGenerator.vertexCount < vertexCount ||
                    cachedTextGenerator.characterCount < characterCount)
                {
                    break;
                }
                
                vertexCount = cachedTextGenerator.vertexCount;
                characterCount = cachedTextGenerator.characterCount;
                
                // 当锚点Pivot为中间时候，实际显示文本的高度时从cachedTextGenerator获取的所有文本行加起来的高度
                int textHeight = 0;
                foreach (var lineInfo in cachedTextGenerator.lines)
                {
                    textHeight += lineInfo.height;
                }

                // No lines, or lines taller than the rect. On the first pass there is no earlier
                // fit, so the flag becomes false and that generation stays. On later passes the
                // saved min and best are regenerated.
                if (textHeight == 0 || textHeight > extents.y)
                {
                    // 当前文本行的高度大于了控件的高度
                    // 缩小字号
                    textHasValidBestFit = i != 0;
                    break;
                }

                // The maximum size is reached, so the current generation is final. The flag is
                // false because no regeneration is needed.
                if (cachedTextGenerator.fontSizeUsedForBestFit == settings.resizeTextMaxSize)
                {
                    // 当前找到的文字尺寸已经最大了，不再需要去寻找比当前更大的文字尺寸了
                    // 如果当前的文本行的高度小于等于控件的高度，那么就是有效的，直接返回了
                    textHasValidBestFit = false;
                    break;
                }
                
                if (settings.resizeTextMinSize >= settings.resizeTextMaxSize)
                {
                    // 当前有效尺寸已经小于最小尺寸了，直接退出
                    textHasValidBestFit = false;
                    break;
                }
                
                // This is the average line height. Three lines totalling 90 give 30, and in a rect
                // 110 high, 90 + 30 > 110 ends the search with the current generation.
                int lineHeight = textHeight / cachedTextGenerator.lineCount;
                if (textHeight + lineHeight > extents.y)
                {
                    // 如果追加一行，就超过高度了
                    textHasValidBestFit = false;
                    break;
                }

                // Saves the settings that produced this fitting generation before raising the
                // minimum, so a later overflow can return to them.
                min = settings.resizeTextMinSize;
                best = settings.fontSize;
                settings.resizeTextMinSize += stepCount;
                
                // There may be some tag text to interfere with the appropriate font size
                // In this case, we want to remove the tag text and change the current minimum font size
                while (settings.resizeTextMinSize <= cachedTextGenerator.fontSizeUsedForBestFit)
                {
                    settings.resizeTextMinSize += stepCount;
                }

                // Clamps the minimum to the maximum and raises fontSize to at least the minimum.
                settings.resizeTextMinSize = Mathf.Min(settings.resizeTextMinSize, settings.resizeTextMaxSize);
                settings.fontSize = Mathf.Max(settings.fontSize, settings.resizeTextMinSize);
            }

            // Regenerates with the last saved settings when a later pass overshot.
            if (textHasValidBestFit)
            {
                settings.resizeTextMinSize = min;
                settings.fontSize = best;
                cachedTextGenerator.PopulateWithErrors(text, settings, gameObject);
            }
        }
        
        /// <summary>
        /// mIsVisible is set first so the dirty calls below reach the base implementations instead
        /// of recording flags again. The flags are cleared afterwards.
        /// </summary>
        void IChangeVisibilityListener.OnBecomeVisible()
        {
            mIsVisible = true;
            
            if ((mDirtyFlags & DirtyFlags.All) == DirtyFlags.All)
            {
                SetAllDirty();
            }
            else 
            {
                if ((mDirtyFlags & DirtyFlags.Vertices) == DirtyFlags.Vertices) // 检查是否只有Vertices原始
                {
                    SetVerticesDirty();
                }

                if ((mDirtyFlags & DirtyFlags.Material) == DirtyFlags.Material)
                {
                    SetMaterialDirty();
                }

                if ((mDirtyFlags & DirtyFlags.Layout) == DirtyFlags.Layout)
                {
                    SetLayoutDirty();
                }
            }
            
            mDirtyFlags = DirtyFlags.None;
        }

        void IChangeVisibilityListener.OnBecomeInvisible()
        {
            mIsVisible = false;
        }
        
        /// <summary>
        /// While hidden, the geometry rebuild is skipped and recorded as vertex dirtiness, to be
        /// replayed on becoming visible.
        /// </summary>
        protected override void UpdateGeometry()
        {
            if (mIsVisible)
            {
                base.UpdateGeometry();
                return;
            }
            
            mDirtyFlags |= DirtyFlags.Vertices; // 顶点原始
        }

        public override void SetVerticesDirty()
        {
            if (mIsVisible)
            {
                base.SetVerticesDirty();
                return;
            }

            // Only an active component records the request; an inactive one drops it.
            if (IsActive())
            {
                mDirtyFlags |= DirtyFlags.Vertices;
            }
        }

        public override void SetLayoutDirty()
        {
            if (mIsVisible)
            {
                base.SetLayoutDirty();
                return;
            }

            if (IsActive())
            {
                mDirtyFlags |= DirtyFlags.Layout; // Layout原始
            }
        }

        public override void SetMaterialDirty()
        {
            if (mIsVisible)
            {
                base.SetMaterialDirty();
                return;
            }

            if (IsActive())
            {
                mDirtyFlags |= DirtyFlags.Material; // 材质原始
            }
        }

        public override void SetAllDirty()
        {
            if (mIsVisible)
            {
                base.SetAllDirty();
                return;
            }

            // Unlike the single-kind overrides, this records All with no IsActive check.
            mDirtyFlags |= DirtyFlags.All;
        }

        public string LanguageKey => languageKey;

        /// <summary>
        /// 原Text控件内置了一个很诡异的字符替换，所以AssetOp不生效
        /// 特意重构了text属性，让AssetOp配置的文本可以正确读取表格中配置的文本
        /// 忽略Text控件内置的替换
        /// </summary>
        public override string text
        {
            get => base.text;
            set
            {
                // 当未配置text时，因为Start中会根据配置修改text，会发生语言不符合语言切换时正确语言的问题
                // 因此需要重置为默认的中文
                string languageValue;
                // An empty or null value clears the key and is stored as given.
                if (string.IsNullOrEmpty(value))
                {
                    languageKey = null;
                    languageValue = value;
                }
                else
                {
                    var language = LocalizationMgr.Get(value);
                    // The same reference means the value is not a key: the key is cleared and the
                    // literal gets "\n" conversion. Otherwise the key is kept for
                    // RefreshLanguageContent.
                    if (ReferenceEquals(language, value))
                    {
                        languageKey = null;
                        languageValue = CorrectLanguageContent(value);
                    }
                    else
                    {
                        languageKey = value;
                        languageValue = CorrectLanguageContent(language);
                    }
                }

                base.text = languageValue;
            }
        }

        /// <summary>
        /// Re-reads the remembered key in the current language and does nothing for literal text.
        /// Unlike Awake, a missed lookup here still goes through CorrectLanguageContent.
        /// </summary>
        public void RefreshLanguageContent()
        {
            if (!string.IsNullOrEmpty(languageKey))
            {
                var language = LocalizationMgr.Get(languageKey);
                base.text = CorrectLanguageContent(language);
            }
        }

        public long AsyncReqId { get; set; } = 0;

        /// <summary>
        /// Turns the two-character sequence backslash-n into a real newline; null and empty strings
        /// are returned unchanged.
        /// </summary>
        public static string CorrectLanguageContent(string content)
        {
            if (string.IsNullOrEmpty(content)) return content;
            return content.Replace("\\n", "\n");
        }
    }
}
