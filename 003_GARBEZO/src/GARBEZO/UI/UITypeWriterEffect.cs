using System;
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

namespace GARBEZO.UI
{
    /// <summary>
    /// A way to add a typewriter-like text effect, that you can use when dialogue is displayed.
    /// </summary>
    public class UITypeWriterEffect
    {
        private class TagNodes
        {
            /// <summary>
            /// Both fields hold a start and end index pair (x, y) within m_Text, with y exclusive.
            /// </summary>
            public Vector2Int startTagPosition;
            public Vector2Int endTagPosition;
        }

        /// <summary>
        /// The textMesh (that has to be a part of this game object).
        /// </summary>
        private GARBEZOText m_GARBEZOText;
        
        /// <summary>
        /// Global counter used to create unique coroutine ids.
        /// </summary>
        private static int m_GlobalUID = 0;
        
        /// <summary>
        /// 要变化的文字描述
        /// </summary>
        private string m_Text;
        
        /// <summary>
        /// Time elapsed since last time text was updated.
        /// </summary>
        private float m_ElapsedTi;

        /// <summary>
        /// Number of characters in the string that has to be displayed.
        /// </summary>
        private int m_Length;
        
        /// <summary>
        /// Current coroutine handle.
        /// </summary>
        string m_Task;
        
        /// <summary>
        /// 输出文本控件，通过使用 Tag
        /// 设定更换文本的速度
        /// </summary>
        public float wordsPerSeconds = 10;
        
        public bool IsPlaying => !string.IsNullOrEmpty(m_Task);

        private List<TagNodes> m_TagNodes = new();
        
        public UITypeWriterEffect(GARBEZOText text)
        {
            m_GARBEZOText = text;
        }

        /// <summary>
        /// Start the typewriter text effect.
        /// </summary>
        public void Play(string text)
        {
            if (!m_GARBEZOText)
            {
                return;
            }
            
            m_Text = text;

            if (m_Text == null)
                m_Text = string.Empty;

            // Assigning through GARBEZOText.text may translate the value when it matches a
            // localization key.
            m_GARBEZOText.text = string.Empty;
            m_ElapsedTi    = 0;
            m_Length = 0;

            ParseTagPositions();

            // A running effect is stopped before its replacement starts, so only one coroutine
            // writes this text at a time.
            if (!string.IsNullOrEmpty(m_Task))
            {
                CoroutineMgr.StopCoroutine(m_Task);
            }
            
            m_Task = NewUID();
            CoroutineMgr.StartCoroutine(TeleTypeEffect(), m_Task);
        }

        /// <summary>
        /// Stop the typewriter effect and clear all text.
        /// </summary>
        public void Stop()
        {
            if (!m_GARBEZOText)
            {
                return;
            }
            
            if (!string.IsNullOrEmpty(m_Task))
            {
                CoroutineMgr.StopCoroutine(m_Task);
            }
            m_Task = string.Empty;
            
            m_GARBEZOText.text = string.Empty;
        }

        /// <summary>
        /// Skip to the end of the typewriter effect that is currently running.
        /// </summary>
        public void SkipToEnd()
        {
            if (!m_GARBEZOText)
            {
                return;
            }
            
            if (!string.IsNullOrEmpty(m_Task))
            {
                CoroutineMgr.StopCoroutine(m_Task);
            }
            m_Task = string.Empty;
            // The full text is shown immediately, and the completion callback fires just as it
            // does on a natural finish.
            m_GARBEZOText.text = m_Text;
            
            completeCallback?.Invoke();
        }

        public Action completeCallback;

        /// <summary>
        /// Creates a unique UID to identify this tele-type effect
        /// When we want to update it, or cancel it.
        /// </summary>
        /// <returns>The GUID.</returns>
        static string NewUID()
        {
            m_GlobalUID++;
            return $"typewriter_{m_GlobalUID}";
        }
        
        private IEnumerator TeleTypeEffect()
        {
            while (m_Length < m_Text.Length)
            {
                m_ElapsedTi += Time.deltaTime;
                if (!m_GARBEZOText)
                {
                    m_Task = string.Empty;
                    yield break;
                }
                
                // 同一时间可能出现多条消息同时触发
                // 导致多个方法同时访问
                UpdateText();
                yield return null;
            }

            m_Task = string.Empty;
            completeCallback?.Invoke();
        }
        
        /// <summary>
        /// Updates the text.
        /// </summary>
        private void UpdateText()
        {
            // Characters owed are speed × elapsed time; the leftover fraction is carried over. At
            // 10 per second, 0.25 s gives 2 characters and keeps 0.05 s.
            int count = (int)(wordsPerSeconds * m_ElapsedTi);
            if (count > 0)
            {
                // Find the Elapsed time since last update, then calculate how many have to displayed
                m_ElapsedTi -= count / wordsPerSeconds;

                int charToAdd = m_Length;
                // Go truough the amount of characters
                for (; charToAdd < m_Text.Length && count > 0; charToAdd++)
                {
                    // Find the amount of characters shown
                    count--;

                    // Ignore tags of no count yet....
                    for (; charToAdd < m_Text.Length - 1 && isTag(charToAdd); charToAdd++){}
                }
                // Keep track of length of text
                m_Length = charToAdd;
                
                string content = m_Text.Substring(0, m_Length);
                // Find the close tag. Add it to the end of the text so that it can always be closed.
                // If we didn`t do this, problems might occur if tag isn`t closed. Dunno if this is also
                // a problem with the default method this is based on.
                // Also problem might occur if missing. clsoing tags.
                string endTag = GetEndTag(charToAdd);
                if (!string.IsNullOrEmpty(endTag))
                {
                    content += endTag;
                }

                m_GARBEZOText.text = content;
            }
        }
        
        /// <summary>
        /// Checks in a indexvalue is a tag ex. < tag > content </ tag >
        /// </summary>
        /// <returns><c>true</c>, if tag, <c>false</c> otherwise.</returns>
        /// <param name="index">.</param>
        private bool isTag(int index)
        {
            // Make sure all the < > brackets. Are open/close
            foreach (TagNodes tagNodes in m_TagNodes)
            {
                if (tagNodes.startTagPosition.x <= index && index < tagNodes.startTagPosition.y)
                {
                    return true;
                }

                if (tagNodes.endTagPosition.x <= index && index < tagNodes.endTagPosition.y)
                {
                    return true;
                }
            }

            return false;

        }

        /// <summary>
        /// Get the endtag based on the index of the endtag
        /// This is to close it at the end of the text in order to always make sure that
        /// it is closed, even though it isn`t. Be careful to use this, some messages will turn out messed up,
        /// due to this. Depends on how author has created it.
        /// </summary>
        /// <returns>The end tag.</returns>
        /// <param name="index">Index.</param>
        private string GetEndTag(int index)
        {
            // Make sure all the < > brackets. Are open/close
            foreach (TagNodes tagNodes in m_TagNodes)
            {
                // The index is between the end of the open tag and the start of its close tag.
                if (index >= tagNodes.startTagPosition.y && index <= tagNodes.endTagPosition.x)
                {
                    return m_Text.Substring(tagNodes.endTagPosition.x, tagNodes.endTagPosition.y - tagNodes.endTagPosition.x);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Checks if a char is in the alphabet.
        /// </summary>
        /// <param name="c">C.</param>
        private bool IsAlphabet(char c)
        {
            return (c >= 'a' && c <= 'z') || (c >= 'A' && c <= 'Z');
        }

        /// <summary>
        /// Find the indexes of the tags.
        /// </summary>
        private void ParseTagPositions()
        {
            m_TagNodes.Clear();
            try
            {
                // Matches are paired in order: each non-empty tag is taken as an open tag and the
                // next match as its close. Nested or unpaired tags will pair wrongly.
                MatchCollection matches = Regex.Matches(m_Text, @"<(\S*?)[^>]*>.*?|<.*? />",
                    (RegexOptions.Multiline | RegexOptions.Singleline | RegexOptions.IgnoreCase | RegexOptions.IgnorePatternWhitespace));
                if (matches != null)
                {
                    for (int i = 0, count = matches.Count; i < count;)
                    {
                        Match match0 = matches[i];
                        string content = match0.Value;
                        int index = match0.Index;
                        int length = match0.Length;

                        TagNodes tmpTagNode = new TagNodes();
                        tmpTagNode.startTagPosition = new Vector2Int(index, index + length);
                        
                        i++;
                        
                        // Find the empty tags and ignore them. Such as <b />
                        if (content[length - 2] == '/')
                        {
                            m_TagNodes.Add(tmpTagNode);
                        }
                        else
                        {
                            // First found an open tag, i.e the <tag>
                            if (i < count)
                            {
                                Match match = matches[i];
                                tmpTagNode.endTagPosition = new Vector2Int(match.Index, match.Index + match.Length);
                                m_TagNodes.Add(tmpTagNode);
                                i++;
                            }
                        }
                    }
                }
            }
            catch (ArgumentException ex)
            {
                // Syntax error in the regular expression
                Debug.LogError(ex.Message);
            }
        }
    }
}
