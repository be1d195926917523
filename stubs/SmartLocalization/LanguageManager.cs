// Stand-in for the Smart Localization library's LanguageManager: the game's texts from Resources/Localization/<language code>.txt beside the program.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        /// <summary>
        /// The game's default language, whose texts GetTextValue gives.
        /// </summary>
        private const string DefaultLanguageCode = "en";

        private static LanguageManager instance;

        /// <summary>
        /// The game's texts in the default language, by key.
        /// </summary>
        private Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                }
                return instance;
            }
        }

        /// <summary>
        /// Reads the default language's file: one "key=value" a line; empty lines and lines starting with '#' are skipped.
        /// </summary>
        private LanguageManager()
        {
            foreach (string line in File.ReadAllLines(LanguageFile(DefaultLanguageCode)))
            {
                if (line.Trim().Length == 0 || line.StartsWith("#"))
                {
                    continue;
                }
                int separator = line.IndexOf('=');
                if (separator > 0)
                {
                    texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
                }
            }
        }

        /// <summary>
        /// The running system's UI language when the game ships texts in it, else null.
        /// </summary>
        public SmartCultureInfo GetSupportedSystemLanguage()
        {
            string languageCode = CultureInfo.CurrentUICulture.TwoLetterISOLanguageName;
            if (File.Exists(LanguageFile(languageCode)))
            {
                return new SmartCultureInfo(languageCode);
            }
            return null;
        }

        /// <summary>
        /// The key's text, or null when the game has no text for it.
        /// </summary>
        public string GetTextValue(string key)
        {
            string text;
            if (key != null && texts.TryGetValue(key, out text))
            {
                return text;
            }
            return null;
        }

        private static string LanguageFile(string languageCode)
        {
            return Path.Combine(AppContext.BaseDirectory, "Resources", "Localization", languageCode + ".txt");
        }
    }
}
