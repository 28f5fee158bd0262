/*
 * Turns questionnaire link parameters written as [qid=...,did=...] into a two-entry list, and
 * passes that list to OpenQuestionnairePage when the link is handled.
 */
using System.Text.RegularExpressions;

namespace UI
{
    /// <summary>
    /// Questionnaire链接处理器
    /// 示例： 请关注我们的最新动态，欢迎前往<color=#2db3ed><a questionnaire=[qid=123456789,did=123456789]>{问卷ID}</a></color>查看活动详情。
    /// </summary>
    public class RichTextQuestionnaireHandler : IRichTextLinkHandler
    {
        private const string GROUP_QID = "qid";
        private const string GROUP_DID = "did";
        
        /// <summary>
        /// qid stops at the first comma and did at the first ']'. The match can sit anywhere in the
        /// text, so "x[qid=a1,did=b2]" yields ["a1", "b2"].
        /// </summary>
        private readonly Regex Regex = new ("\\[qid=(?<qid>[^,]+),did=(?<did>[^]]+)\\]");
            
        #region IRichTextLinkHandler
        
        public string Category => "questionnaire";

        public void FillParameters(string paramsText, System.Collections.Generic.ICollection<string> parameters)
        {
            System.Text.RegularExpressions.Match match = Regex.Match(paramsText);
            // Without a match nothing is added, and Handle then ignores the list because it needs
            // at least two entries.
            if (match.Success)
            {
                parameters.Add(match.Groups[GROUP_QID].Value);
                parameters.Add(match.Groups[GROUP_DID].Value);
            }
        }

        public void Handle(System.Collections.Generic.IReadOnlyList<string> parameters)
        {
            if (parameters is { Count: > 1 })
            {
                string qid = parameters[0];
                string did = parameters[1];

                Singleton<GARBEZO.TgsHelper>.Instance.OpenQuestionnairePage(qid, did);
            }
        }
        #endregion
    }
}
