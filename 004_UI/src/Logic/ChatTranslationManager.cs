/*
 * Wraps the TGS translation call so that bracketed tokens matching EmojiRegex pass through
 * translation unchanged. Outgoing text has each token wrapped in a no-translate span, and returned
 * source and translated texts have those spans stripped before the caller's callback sees them.
 * The instance overload tracks each request by key together with its send time. Update, called
 * repeatedly, fails and discards requests more than 10000 GameTime units old, and a response that
 * arrives after that is ignored. The static overload keeps no state, and
 * GetTranslationResponseDict flattens a response into a language-to-text dictionary.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using GameCommon;
using GARBEZO;
using TGS;

namespace Logic
{
    /// <summary>
    /// TranslationResponseDict and SendTime share the request key; an entry is added to both
    /// together.
    /// </summary>
    public class ChatTranslationManager
    {
        private const string WHITE_LIST_START_TAG = "<span translate=\"no\">";
        /// <summary>
        /// The pattern matches any opening span whose last attribute is set to "no", not only the
        /// exact tag written by AddWhiteListTag.
        /// </summary>
        private const string WHITE_LIST_START_TAG_PATTERN = "<span\\s+[^>]*\\w+=\"no\">";
        private const string WHITE_LIST_END_TAG = "</span>";
        private static string AddWhiteListTag(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return message;
            }
            // Each match is wrapped in the start and end tags: "hi [12#smile]" becomes "hi <span
            // translate="no">[12#smile]</span>".
            return EmojiRegex.Replace(message, EmojiEvaluator);
        }

        public static string RemoveWhiteListTag(string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return source;
            }
            try
            {
                // Removes every start and end tag but keeps the text between them.
                return WhiteListTagRegex.Replace(source, string.Empty);
            }
            catch (Exception exception)
            {
                TraceExceptionUtils.TraceWithException("RemoveWhiteListTagException", exception, new Dictionary<string, string>()
                {
                    {"source", source},
                });
                // On a regex exception the source is reported with the exception and an empty
                // string is returned instead of the tagged input.
                return string.Empty;
            }
        }
        static readonly Regex WhiteListTagRegex = new Regex($"{WHITE_LIST_START_TAG_PATTERN}|{WHITE_LIST_END_TAG}", RegexOptions.Compiled);

        static readonly Regex EmojiRegex = new Regex(@"\[\d+?#.+?.\]", RegexOptions.Compiled);
        private static string EmojiEvaluator(Match match)
        {
            // The builder comes from a shared cache and is released in finally, after ToString has
            // copied its contents.
            var releaser = StringBuilderCache.Acquire(out StringBuilder sb, 256);
            try
            {
                sb.Append(WHITE_LIST_START_TAG).Append($"{match.Value}").Append(WHITE_LIST_END_TAG);
                return sb.ToString();
            }
            finally
            {
                releaser.Dispose();
            }
        }

        readonly Dictionary<string, TranslationResponse> TranslationResponseDict = new Dictionary<string, TranslationResponse>();

        readonly Dictionary<string, long> SendTime = new Dictionary<string, long>();

        public void Update()
        {
            if (SendTime.Count <= 0)
            {
                return;
            }

            // Cutoff time: at GameTime.Time 25000, any request sent before 15000 has expired.
            long count = GameTime.Time - 10000;
            HashSet<string> remove = new HashSet<string>();
            // Loops over a copy of the keys and removes afterwards, so SendTime is not modified
            // while it is being enumerated.
            foreach (var key in new List<string>(SendTime.Keys))
            {
                if (SendTime[key] < count)
                {
                    if (TranslationResponseDict.ContainsKey(key))
                    {
                        // The pending callback gets requested false and no results before it is
                        // dropped.
                        TranslationResponseDict[key]?.Invoke(false, null);
                        TranslationResponseDict.Remove(key);
                    }

                    remove.Add(key);
                }
            }

            foreach (var key in remove)
            {
                SendTime.Remove(key);
            }
        }


        /// <summary>
        /// 翻译考虑白名单 (密聊翻译调用)
        /// </summary>
        /// <param name="key"></param>
        /// <param name="message"></param>
        /// <param name="callback"></param>
        public void TranslateMessageConsiderWhiteList(string key, string message, Action<bool, string, List<TranslationResponseItem>> callback, bool bPer = true)
        {
            var sendMessage = AddWhiteListTag(message);
            var response = new TranslationResponse((bool requested, List<TranslationResponseItem> responseList) =>
            {
                // If Update has already timed the key out, Remove fails and the late response is
                // discarded without a callback.
                if (TranslationResponseDict.Remove(key))
                {
                    SendTime.Remove(key);
                    if (responseList?.Count >0)
                    {
                        // Each item's source text is set to the first item's source text with tags
                        // stripped.
                        string soureceText = RemoveWhiteListTag(responseList[0].soureceText);
                        for (int i = 0; i <= responseList.Count - 1; i++)
                        {
                            if (responseList[i] != null)
                            {
                                responseList[i].soureceText = soureceText;
                                responseList[i].destinationText = RemoveWhiteListTag(responseList[i].destinationText);
                            }
                        }
                    }
                    // The callback receives the original untagged message, not the tagged text
                    // that was sent.
                    callback?.Invoke(requested, message, responseList);
                }
            });
            // Reusing a key overwrites the pending entry and restarts its timer.
            TranslationResponseDict[key] = response;
            SendTime[key] = GameTime.Time;
            TgsHelper.Instance.TranslateMessage(sendMessage, response, bPer);
        }



        /// <summary>
        /// 翻译考虑白名单 (聊天室翻译 调用)
        /// </summary>
        /// <param name="message"></param>
        /// <param name="callback"></param>
        public static void TranslateMessageConsiderWhiteList(string message, Action<bool, string, List<TranslationResponseItem>> callback, bool bPer = true)
        {
            // No key or timeout tracking here: the callback runs whenever a response arrives.
            string sendMessage = AddWhiteListTag(message);
            var response = new TranslationResponse((bool requested, List<TranslationResponseItem> responseList) =>
            {
                if (responseList is { Count: > 0 })
                {
                    string soureceText = RemoveWhiteListTag(responseList[0].soureceText);
                    for (int i = 0; i <= responseList.Count - 1; i++)
                    {
                        if (responseList[i] != null)
                        {
                            responseList[i].soureceText = soureceText;
                            responseList[i].destinationText = RemoveWhiteListTag(responseList[i].destinationText);
                        }
                    }
                }

                callback?.Invoke(requested, message, responseList);
            });
            TgsHelper.Instance.TranslateMessage(sendMessage, response, bPer);
        }

        //将翻译结果拆成字典
        public static void GetTranslationResponseDict(string ori, IReadOnlyList<TranslationResponseItem> responseList, Dictionary<string, string> content)
        {
            if (content == null)
            {
                content = new Dictionary<string, string>();
            }
            if (responseList == null || responseList.Count <= 0)
            {
                return;
            }
            for (int i = 0; i <= responseList.Count - 1; i++)
            {
                // Only succeeded items are added, keyed by destination language with tags
                // stripped.
                if (responseList[i] != null && responseList[i].suceeded)
                {
                    content[responseList[i].destinationLanguage] = RemoveWhiteListTag(responseList[i].destinationText);
                }
            }
            // The first item's source language, with hyphens turned into underscores, maps to the
            // original text; "zh-CN" becomes "zh_CN" and replaces any translated entry under that
            // key.
            string sourceLang = responseList[0].sourceLanguage;
            sourceLang = sourceLang.Replace("-", "_");
            content[sourceLang] = ori;
        }

        /// <summary>
        /// Clears pending requests without calling their callbacks.
        /// </summary>
        public void DeInit()
        {
            TranslationResponseDict.Clear();
            SendTime.Clear();
        }
    }
}
