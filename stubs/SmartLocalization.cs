// Stand-in for the SmartLocalization package: a language manager that reads the game's language
// files (Resources/Localization/Language.<code>.resx beside the program) and answers keys.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using UnityEngine;

namespace SmartLocalization
{
    public class SmartCultureInfo
    {
        public string languageCode, englishName;
        public SmartCultureInfo(string languageCode, string englishName)
        {
            this.languageCode = languageCode; this.englishName = englishName;
        }
        public override string ToString() => englishName + " (" + languageCode + ")";
    }

    public class LanguageManager : MonoBehaviour
    {
        static LanguageManager instance;
        public string defaultLanguage = "en";
        Dictionary<string, string> texts;

        static string Folder => Path.Combine(AppContext.BaseDirectory, "Resources", "Localization");
        static string FileOf(string code) => Path.Combine(Folder, "Language." + code + ".resx");

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null) instance = new GameObject("LanguageManager").AddComponent<LanguageManager>();
                return instance;
            }
        }

        public static void SetDontDestroyOnLoad() => DontDestroyOnLoad(Instance.gameObject);

        public SmartCultureInfo GetDeviceCultureIfSupported()
        {
            CultureInfo c = CultureInfo.CurrentUICulture;
            string code = c.TwoLetterISOLanguageName;
            return File.Exists(FileOf(code)) ? new SmartCultureInfo(code, c.EnglishName) : null;
        }

        public void ChangeLanguage(SmartCultureInfo culture) => ChangeLanguage(culture.languageCode);

        public void ChangeLanguage(string code)
        {
            if (!File.Exists(FileOf(code)))
            {
                Debug.LogError("No language file for " + code);
                return;
            }
            texts = XDocument.Load(FileOf(code)).Root.Elements("data")
                .ToDictionary(d => (string)d.Attribute("name"), d => (string)d.Element("value"));
        }

        // Null until a language has been chosen, or for a key the language lacks.
        public string GetTextValue(string key) => texts != null && texts.TryGetValue(key, out var v) ? v : null;
    }
}
