// Stand-in for I2 Localization (I2.Loc.LocalizationManager): the language data that ships with the
// game's code, read from Resources/I2Languages.json beside the program.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace I2.Loc
{
    public static class LocalizationManager
    {
        private static List<string> languages;
        private static Dictionary<string, string[]> terms;
        private static string currentLanguage;

        /// <summary>
        /// The first language of the data until set; a name the data doesn't have is ignored.
        /// </summary>
        public static string CurrentLanguage
        {
            get
            {
                Load();
                return currentLanguage;
            }
            set
            {
                if (HasLanguage(value))
                {
                    currentLanguage = value;
                }
            }
        }

        public static bool HasLanguage(string language)
        {
            Load();
            return languages.Contains(language);
        }

        /// <summary>
        /// The term's text in the current language, or null for a term the data doesn't have.
        /// </summary>
        public static string GetTermTranslation(string term)
        {
            Load();
            string[] texts;
            if (term == null || !terms.TryGetValue(term, out texts))
            {
                return null;
            }
            return texts[languages.IndexOf(currentLanguage)];
        }

        // The file holds "languages" (names, in column order) and "terms" (each term's texts in
        // that order).
        private static void Load()
        {
            if (languages != null)
            {
                return;
            }
            string path = Path.Combine(AppContext.BaseDirectory, "Resources", "I2Languages.json");
            using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
            {
                List<string> names = new List<string>();
                foreach (JsonElement name in document.RootElement.GetProperty("languages").EnumerateArray())
                {
                    names.Add(name.GetString());
                }
                terms = new Dictionary<string, string[]>();
                foreach (JsonProperty term in document.RootElement.GetProperty("terms").EnumerateObject())
                {
                    List<string> texts = new List<string>();
                    foreach (JsonElement text in term.Value.EnumerateArray())
                    {
                        texts.Add(text.GetString());
                    }
                    terms[term.Name] = texts.ToArray();
                }
                languages = names;
            }
            currentLanguage = languages[0];
        }
    }
}
