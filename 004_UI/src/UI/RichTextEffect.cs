/*
 * Provides two link handlers for rich-text anchors, one for each category key. The "herf" handler
 * turns its parameter text into either a questionnaire id pair or a plain URL, and puts a type
 * word at the front of the list so Handle can switch on it. The "href" handler passes the text
 * through unchanged, and its Handle opens it as a URL. In both, FillParameters builds the list
 * that Handle later receives.
 */
using GARBEZO;

namespace UI
{
    #region RichTextQuestionnaire

    /// <summary>
    /// 超链接编辑器处理
    /// </summary>
    public class RichTextHerfHandler : IRichTextLinkHandler
    {
        private const string GROUP_ID = "id";
        private const string GROUP_SEND_ID = "send_id";

        private const string TYPE_QUESTIONNAIRE = "questionnaire";
        private const string TYPE_URL = "url";

        /// <summary>
        /// The regex is unanchored, so it matches the pattern anywhere in the text. The id group
        /// takes every character up to the next '&amp;', and send_id takes only word characters:
        /// for id=42&amp;send_id=7 the groups are "42" and "7".
        /// </summary>
        private readonly System.Text.RegularExpressions.Regex QuestionnaireRegex = new("aics://questionnaire\\?id=(?<id>[^&]+)&send_id=(?<send_id>\\w+)");
        
        public string Category => "herf";

        #region IRichTextLinkHandler

        /// <summary>
        /// The first entry written is always a type word. A match yields three entries
        /// [questionnaire, id, send_id]; any other text yields two entries [url, whole text].
        /// </summary>
        public void FillParameters(string paramsText, System.Collections.Generic.ICollection<string> parameters)
        {
            var match = QuestionnaireRegex.Match(paramsText);
            if (match.Success)
            {
                parameters.Add(TYPE_QUESTIONNAIRE);
                parameters.Add(match.Groups[GROUP_ID].Value);
                parameters.Add(match.Groups[GROUP_SEND_ID].Value);
                return;
            }

            parameters.Add(TYPE_URL);
            parameters.Add(paramsText);
        }

        public void Handle(System.Collections.Generic.IReadOnlyList<string> parameters)
        {
            // Rejects both a null list and an empty list before index 0 is read.
            if (parameters is not { Count: > 0 })
            {
                return;
            }

            string type = parameters[0];
            switch (type)
            {
                case TYPE_QUESTIONNAIRE:
                    // A list with too few entries is ignored rather than indexed, here and in the
                    // url case.
                    if (parameters.Count > 2)
                    {
                        string id = parameters[1];
                        string sendId = parameters[2];
                        Singleton<TgsHelper>.Instance.OpenQuestionnairePage(id, sendId);
                    }
                    break;
                case TYPE_URL:
                    if (parameters.Count > 1)
                    {
                        UnityEngine.Application.OpenURL(parameters[1]);
                    }
                    break;
                default:
                    D.I?.ErrorFormat("unsupported type: {0}", type);
                    break;
            }
        }
    
        #endregion
    }
    #endregion
    #region RichTextHref

    /// <summary>
    /// 超链接编辑器处理
    /// </summary>
    public class RichTextHrefHandler : IRichTextLinkHandler
    {
        #region IRichTextLinkHandler

        public string Category => "href";

        public void FillParameters(string paramsText, System.Collections.Generic.ICollection<string> parameters)
        {
            // The whole attribute text becomes the single parameter, which Handle opens as a URL.
            // Handle ignores an empty list.
            parameters.Add(paramsText);
        }

        public void Handle(System.Collections.Generic.IReadOnlyList<string> parameters)
        {
            if (parameters is { Count: > 0 })
            {
                UnityEngine.Application.OpenURL(parameters[0]);
            }
        }

        #endregion
    }
    #endregion
}
