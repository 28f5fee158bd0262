using System.Collections.Generic;
using GARBEZO;

namespace Logic
{
    public static class ChatHelper
    {
        /// <summary>
        /// The text's translation into the player's language, from its translations keyed by the
        /// translation service's language codes (ChatTranslationManager.GetTranslationResponseDict
        /// files the source language with '_' for '-'); empty when there is none.
        /// </summary>
        public static string GetTranslatedContent(Dictionary<string, string> contentTranslated)
        {
            if (contentTranslated == null || contentTranslated.Count == 0)
            {
                return string.Empty;
            }

            var language = TgsHelper.Instance.GetCurrentLanguage();
            if (contentTranslated.TryGetValue(language, out var text) ||
                contentTranslated.TryGetValue(language.Replace("-", "_"), out text))
            {
                return text ?? string.Empty;
            }
            return string.Empty;
        }
    }
}
