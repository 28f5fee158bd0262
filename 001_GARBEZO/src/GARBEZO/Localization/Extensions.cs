namespace GARBEZO.Localization
{
    public static class Extensions
    {
        /// <summary>
        /// The key's text, or fallback when the key has none.
        /// </summary>
        public static string GetLanguageText(string key, string fallback)
        {
            var text = LocalizationMgr.Get(key);
            return ReferenceEquals(text, key) || string.IsNullOrEmpty(text) ? fallback : text;
        }
    }
}
