// Stand-in for the SmartLocalization package (third-party, not served here): reads the game's
// plain language file, Language.txt beside the program, one "key=value" a line.
using System;
using System.Collections.Generic;
using System.IO;

namespace SmartLocalization
{
    public class LanguageManager
    {
        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get { return instance ?? (instance = new LanguageManager(Path.Combine(AppContext.BaseDirectory, "Language.txt"))); }
        }

        LanguageManager(string file)
        {
            foreach (string line in File.ReadAllLines(file))
            {
                int split = line.IndexOf('=');
                if (split > 0) texts[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim();
            }
        }

        /// <summary>The text for key, or null when the file has none.</summary>
        public string GetTextValue(string key)
        {
            return texts.TryGetValue(key, out string text) ? text : null;
        }
    }
}
