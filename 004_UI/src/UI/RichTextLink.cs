/*
 * Finds rich-text anchor tags of the form <a category=param>shown</a>. It either strips them down
 * to their shown text, or turns each one into a pooled RichTextLinkInfo whose parameters come from
 * the handler registered for its category. EnumrateHyperlinkInfo is the one scanner that both
 * Purify and Parse walk; it relies on TryGetCategoryAndParam for the opening tag and TryGetShow
 * for the closing one. Handlers are keyed by category in Awake, and Link later looks the stored
 * category up again to run that handler on the parameters Parse collected.
 */
using System;
using System.Collections.Generic;
using GameCommon.Pool;
using GARBEZO;
using GARBEZO.Collections;
using UnityEngine;
using Debug = UnityEngine.Debug;

namespace UI
{
    #region RichTextLinkRegister
    /// <summary>
    /// Parse fills instances of this class taken from GenericPool and sets category, parameters,
    /// startIndex and endIndex. In this class color keeps its blue default and boxes is not
    /// touched.
    /// </summary>
    public class RichTextLinkInfo
    {
        public string category;
        public Color color = Color.blue;
        public int startIndex;
        public int endIndex;
        public List<string> parameters = new();
        public List<Rect> boxes = new();
    }
    
    public class RichTextLinkRegister : Singleton<RichTextLinkRegister>
    {
        // 处理器字典
        private readonly GARBEZO.Collections.OrderedDictionary<string, IRichTextLinkHandler> Handlers = new();

        // tag: <a category=param></a>
        // tag start: <a, tag end: </a
        private struct HyperLinkInfo
        {
            public string category;
            public string param;
            public string show;
            /// <summary>
            /// index is the position of '&lt;' in the full text, and length runs through the
            /// closing '&gt;', so text.Substring(index, length) is the whole tag.
            /// </summary>
            public int index;
            public int length;
        }

        #region 缓存数据
        /// <summary>
        /// The pattern is "&lt;a" followed by a space. Matching is ordinal and case-sensitive, so
        /// "&lt;A " or "&lt;a" followed by a tab does not open a link.
        /// </summary>
        private readonly static char[] TagStart = { '<', 'a', ' '};
        private readonly static char[] TagEnd = { '<', '/', 'a', '>' };
        #endregion  
        /// <summary>
        /// Registers the "href" and "herf" handlers. Parse and Link find no handler for any other
        /// category.
        /// </summary>
        protected override void Awake()
        {
            AddHandler(new RichTextHrefHandler());
            AddHandler(new RichTextHerfHandler());
        }

        /// <summary>
        /// 清除超链接信息，获取原始文本
        /// </summary>
        public string Purify(string text, bool trim = false)
        {
            // null and "" are returned unchanged.
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            using var _ = StringBuilderCache.Acquire(out var sb);
            int lastIndex = 0;
            // For "go <a href=u>here</a>!" the scan yields one tag at index 3 with length 18. The
            // builder gets "go ", then "here", then the tail "!", giving "go here!".
            foreach (var info in EnumrateHyperlinkInfo(text))
            {
                if (info.index > lastIndex)
                {
                    sb.Append(text, lastIndex, info.index - lastIndex);
                }

                sb.Append(info.show);
                lastIndex = info.index + info.length;
            }

            if (lastIndex < text.Length)
            {
                sb.Append(text, lastIndex, text.Length - lastIndex);
            }

            var result = sb.ToString();
            // trim removes every whitespace character, not just those at the ends: "go here!"
            // becomes "gohere!".
            return trim ? RemoveWhiteSpace(result) : result;
        }

        /// <summary>
        /// 解析文本, 生成chartInfo
        /// </summary>
        public void Parse(string text, ICollection<RichTextLinkInfo> infos)
        {
            if (string.IsNullOrEmpty(text))
            {
                return;
            }

            int lastIndex = 0;
            int realIndex = 0;
            foreach (var info in EnumrateHyperlinkInfo(text))
            {
                // A tag whose category has no handler produces no entry in infos.
                if (!Handlers.TryGetValue(info.category, out var handler))
                {
                    D.I?.ErrorFormat($"No handler for category: {info.category}");
                    continue;
                }
                
                // The info is added to infos before it is filled.
                var linkInfo = GenericPool<RichTextLinkInfo>.Get(); 
                infos.Add(linkInfo);
                linkInfo.category = info.category;
                // The list is emptied before the handler appends, so no earlier parameters remain
                // in a reused instance.
                linkInfo.parameters.Clear();
                handler.FillParameters(info.param, linkInfo.parameters);
                if (info.index > lastIndex)
                {
                    // realIndex counts only the non-whitespace characters of the text before this
                    // tag plus those of earlier shown texts. For "ab <a href=x>c d</a>", the
                    // prefix "ab " adds 2, so startIndex is 8. The shown text "c d" has 2 such
                    // characters, so endIndex is 8 + 8 - 1 = 15 and realIndex becomes 4.
                    realIndex += RemoveWhiteSpace(text.Substring(lastIndex, info.index - lastIndex)).Length;
                }
                linkInfo.startIndex = realIndex * 4;
                var show = RemoveWhiteSpace(info.show);
                if (show.Length > 0)
                {
                    linkInfo.endIndex = linkInfo.startIndex + show.Length * 4 - 1;
                    realIndex += show.Length;
                }
                else
                {
                    // An empty or all-whitespace shown text gives a zero-width span with endIndex
                    // equal to startIndex, and realIndex does not move.
                    linkInfo.endIndex = linkInfo.startIndex;
                }
                lastIndex = info.index + info.length;
            }
        }
        
        /// <summary>
        /// 超链接执行 
        /// </summary>
        public void Link(RichTextLinkInfo info)
        {
            // A category with no handler is ignored without any report.
            if (Handlers.TryGetValue(info.category, out var handler))
            {
                handler.Handle(info.parameters);
            }
        }
        
        /// <summary>
        /// 添加超链接处理器
        /// </summary>
        private void AddHandler(IRichTextLinkHandler handler)
        {
            // Keeps one handler per key, and the key is the handler's own Category.
            Handlers.Add(handler.Category, handler);
        }
        
        /// <summary>
        /// 枚举超链接信息
        /// </summary>
        private static IEnumerable<HyperLinkInfo> EnumrateHyperlinkInfo(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                yield break;
            }
            
            // Scans one character at a time. A found tag moves index past its closing '>', so tags
            // do not nest and the next search starts after the "</a>".
            int index = 0;
            int count = text.Length;
            // 遍历文本查找超链接标签（<a ...></a>）
            while (index < count)
            {
                if (!IsTagStart(text, index))
                {
                    index++;
                    continue;
                }

                var start = index;
                // 跳过【<a】
                index += TagStart.Length; 
                // 获取标签起始内容，格式为：category=param>
                var result = TryGetCategoryAndParam(text, index, out var endIndex, out var category, out var param);
                // If no '>' follows "<a ", the whole enumeration ends, so later tags in the text
                // are not reported.
                if (endIndex < 0)
                {
                    yield break;
                }

                index = endIndex + 1;
                // 获取显示文本及结束标签位置
                TryGetShow(text, index, out endIndex, out var show);
                // 没找到</a>结束标签，退出
                if (endIndex < 0)
                {
                    yield break;
                }
                // 跳过【</a】
                index = endIndex + TagEnd.Length;

                // A tag with a '>' and a closing "</a>" but no usable category=param is skipped,
                // and scanning goes on after it; Purify then keeps that tag's raw text.
                if (result)
                {
                    yield return new HyperLinkInfo()
                    {
                        category = category,
                        param = param,
                        show = show,
                        index = start,
                        length = index - start,
                    };
                }
                else
                {
                    D.I?.ErrorFormat("Failed to get category and param: " + text.Substring(start, text.Length - start));
                }
            }
        }

        /// <summary>
        /// 是否匹配标签起始字符选
        /// </summary>
        private static bool IsTagStart(string text, int index)
        {
            // The length check keeps AsSpan from reading past the end of the string.
            if (index + TagStart.Length > text.Length)
            {
                return false;
            }
            
            return TagStart.AsSpan().SequenceEqual(text.AsSpan(index, TagStart.Length));
        }
        
        /// <summary>
        /// 是否匹配标签结束字符选
        /// </summary>
        private static bool IsTagEnd(string text, int index)
        {
            if (index + TagEnd.Length > text.Length)
            {
                return false;
            }
            return TagEnd.AsSpan().SequenceEqual(text.AsSpan(index, TagEnd.Length));
        }

        /// <summary>
        /// 获取category和param
        /// 示例：category=param>
        /// </summary>
        private static bool TryGetCategoryAndParam(string text, int startIndex, out int endIndex, out string category, out string param)
        {
            endIndex = -1;
            // 超链接开始字符索引 '='
            int linkStartIndex = -1; 
            // Only the first '=' splits category from param, and the loop stops at the first '>'.
            // So param can hold more '=' characters but never '>': "href=a?b=c>" gives category
            // "href" and param "a?b=c".
            for (int i = startIndex, length = text.Length; i < length; ++i)
            {
                char c = text[i];
                if (c == '=' && linkStartIndex == -1)
                {
                    linkStartIndex = i;
                }

                if (c == '>')
                {
                    endIndex = i;
                    break; // 匹配到 > 结束字符
                }
            }
            
            // Fails when '>' or '=' is missing, when '=' is the first character (empty category),
            // or when '=' sits just before '>' (empty param). endIndex still reports the '>'
            // position when there is one, so the caller can skip the tag.
            if (endIndex == -1 || linkStartIndex == -1 || linkStartIndex == startIndex || linkStartIndex == endIndex - 1)
            {
                category = string.Empty;
                param = string.Empty;
                
                return false;
            }
            category = text.Substring(startIndex, linkStartIndex - startIndex);
            param = text.Substring(linkStartIndex + 1, endIndex - (linkStartIndex + 1));

            return true;
        }

        /// <summary>
        /// 获取超链接显示文本
        /// 示例: show</a>
        /// </summary>
        private static bool TryGetShow(string text, int startIndex, out int tagEndStartIndex, out string show)
        {
            // The shown text is everything up to the first "</a>", including any other markup
            // inside it. An immediate "</a>" gives an empty string.
            for (int i = startIndex, length = text.Length; i < length; i++)
            {
                if (IsTagEnd(text, i))
                {
                    tagEndStartIndex = i;
                    show = i > startIndex ? text.Substring(startIndex, i - startIndex) : string.Empty;
                    return true;
                }
            }

            tagEndStartIndex = -1;
            show = string.Empty;
            return false;
        }

        /// <summary>
        /// 移除文本的空白字符
        /// </summary>
        private static string RemoveWhiteSpace(string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            using var _ = StringBuilderCache.Acquire(out var sb);
            // char.IsWhiteSpace drops spaces, tabs and line breaks alike.
            foreach (var c in text)
            {
                if (!char.IsWhiteSpace(c))
                {
                    sb.Append(c);
                }
            }

            return sb.ToString();
        }
    }
    #endregion
}
