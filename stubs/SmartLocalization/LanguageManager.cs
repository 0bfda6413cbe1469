// Stand-in for the SmartLocalization package: a LanguageManager with the texts of key=value language files from the resources folder.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SmartLocalization
{
    public class LanguageManager
    {
        // A language file is the TextAsset at Folder + its code ("Localization/en"), one key=value a line.
        public const string Folder = "Localization/";
        public const string DefaultLanguage = "en";

        static LanguageManager instance;
        readonly Dictionary<string, string> texts = new Dictionary<string, string>();

        public static LanguageManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new LanguageManager();
                    instance.Load(DefaultLanguage);
                }
                return instance;
            }
        }

        public event Action<LanguageManager> OnChangeLanguage;

        public string GetTextValue(string key)
        {
            string value;
            return texts.TryGetValue(key, out value) ? value : key;
        }

        public void ChangeLanguage(string languageCode)
        {
            if (Load(languageCode) && OnChangeLanguage != null)
                OnChangeLanguage(this);
        }

        bool Load(string languageCode)
        {
            TextAsset file = Resources.Load<TextAsset>(Folder + languageCode);
            if (file == null)
            {
                Debug.LogWarning("No language file " + Folder + languageCode);
                return false;
            }
            texts.Clear();
            foreach (string line in file.text.Split('\n'))
            {
                int eq = line.IndexOf('=');
                if (eq > 0)
                    texts[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
            }
            return true;
        }
    }
}
