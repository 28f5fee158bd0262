using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;

namespace GARBEZO.Localization
{
    /// <summary>
    /// The game's texts by key, in the player's language. A language file
    /// (&lt;config path&gt;&lt;language&gt;.bytes) holds one "key\ttext" line per text. A key
    /// with no text is returned as it is (the same string object), so callers can tell.
    /// </summary>
    public static class LocalizationMgr
    {
        public const string LANGUAGE_PREF_KEY = "LOCALIZATION_LANGUAGE_PLAYER_SETTING";
        const string DEFAULT_LANGUAGE = "en";

        static readonly Dictionary<string, string> sTexts = new();
        static readonly List<string> sLanguages = new() { DEFAULT_LANGUAGE };
        static string sConfigPath;
        static string sCurrentLanguage;

        /// <summary>
        /// Raised with the new language after it has been loaded.
        /// </summary>
        public static event Action<string> OnLanguageChanged;

        /// <summary>
        /// The languages that have a language file.
        /// </summary>
        public static IReadOnlyList<string> Languages => sLanguages;

        /// <summary>
        /// The player's language (before Init, the saved choice, else English); setting it saves the
        /// choice, loads its texts and raises OnLanguageChanged.
        /// </summary>
        public static string CurrentLanguage
        {
            get => sCurrentLanguage ?? PlayerPrefs.GetString(LANGUAGE_PREF_KEY, DEFAULT_LANGUAGE);
            set
            {
                if (string.IsNullOrEmpty(value) || value == sCurrentLanguage)
                {
                    return;
                }
                sCurrentLanguage = value;
                PlayerPrefs.SetString(LANGUAGE_PREF_KEY, value);
                PlayerPrefs.Save();
                LoadTexts();
                OnLanguageChanged?.Invoke(value);
            }
        }

        /// <summary>
        /// Finds the language files under configPath and loads the player's language (the saved
        /// choice, else English). With reload, texts already loaded are read again.
        /// </summary>
        public static void Init(string configPath, bool reload = false)
        {
            if (!reload && sConfigPath == configPath && sCurrentLanguage != null)
            {
                return;
            }
            sConfigPath = configPath;
            var dir = ResourceMgr.GetFullPath(configPath);
            if (Directory.Exists(dir))
            {
                foreach (var file in Directory.GetFiles(dir, "*.bytes"))
                {
                    var lang = Path.GetFileNameWithoutExtension(file);
                    if (!sLanguages.Contains(lang))
                    {
                        sLanguages.Add(lang);
                    }
                }
            }
            sCurrentLanguage = PlayerPrefs.GetString(LANGUAGE_PREF_KEY, DEFAULT_LANGUAGE);
            LoadTexts();
        }

        static void LoadTexts()
        {
            sTexts.Clear();
            if (sConfigPath == null)
            {
                return;
            }
            var path = sConfigPath + sCurrentLanguage + ".bytes";
            var bytes = ResourceMgr.Exists(path) ? ResourceMgr.LoadTextBytes(path) : null;
            if (bytes == null)
            {
                D.I?.WarnFormat("LocalizationMgr: no texts for language {0} ({1})", sCurrentLanguage, path);
                return;
            }
            foreach (var line in Encoding.UTF8.GetString(bytes).Split('\n'))
            {
                var tab = line.IndexOf('\t');
                if (tab > 0)
                {
                    sTexts[line.Substring(0, tab)] = line.Substring(tab + 1).TrimEnd('\r').Replace("\\n", "\n");
                }
            }
        }

        public static string Get(this string key)
        {
            if (key != null && sTexts.TryGetValue(key, out var text))
            {
                return text;
            }
            return key;
        }

        public static string GetText(string key) => Get(key);

        /// <summary>
        /// The key's text with the arguments put into its {0}, {1}… places.
        /// </summary>
        public static string Format(this string key, params object[] args)
        {
            var text = Get(key);
            if (args == null || args.Length == 0 || text == null)
            {
                return text;
            }
            try
            {
                return string.Format(text, args);
            }
            catch (FormatException)
            {
                D.I?.WarnFormat("LocalizationMgr: bad format for {0}: {1}", key, text);
                return text;
            }
        }
    }
}
