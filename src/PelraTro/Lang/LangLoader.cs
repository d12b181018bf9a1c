/*
 * Loads translation dictionaries from .lng files and translates Russian source phrases into the
 * chosen language. LoadLangDictionary fills the shared language list, DetectLanguage picks an id
 * from the current culture, SetLanguage makes one entry current, and T then looks each phrase up
 * in it. Language id 0 stands for the untranslated source text.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;


namespace PelraTro.Lang
{
    public static class LangLoader
    {
        public static int LanguageId  { get; private set; }
        public static int LanguagesCount { get { return AllLangs.Count; } }
        private static readonly List<LangInfo> AllLangs = new List<LangInfo>();

        public static IList<LangInfo> Languages { get { return AllLangs.AsReadOnly(); } }
        private static LangInfo lang = null;

        /// <summary>
        /// Returns the text unchanged while id 0 is selected or no dictionary is set; otherwise the
        /// dictionary's indexer also falls back to the input phrase.
        /// </summary>
        public static string T(string text)
        {
            if (LanguageId == 0 || lang == null)
                return text;

            return lang[text];
        }

        public static void LoadLangDictionary(string vocPath)
        {
            // A missing folder is ignored and leaves the list as it was.
            if (!Directory.Exists(vocPath))
                return;

            var langs = Directory.GetFiles(vocPath, "*.lng");

            foreach (var langFile in langs)
            {
                try
                {
                    LangInfo info = (LangInfo)Serialization.Serializer.DeserializeObject(typeof(LangInfo), langFile);
                    if (info != null)
                        AllLangs.Add(info);
                }
                catch
                {
                    // A file that throws while deserializing is skipped, so the remaining files
                    // still load.
                    continue;
                }
            }
            // Sorting by LangId keeps Languages in id order whatever the file order.
            AllLangs.Sort((i1, i2) => i1.LangId.CompareTo(i2.LangId));
        }

        public static int DetectLanguage()
        {
            var cultureInfo = CultureInfo.CurrentCulture;
            // Russian culture maps straight to the source language.
            if (cultureInfo.Name == "ru-RU")
                return 0;
            var langInfo = AllLangs.FirstOrDefault(li => li.Culture == cultureInfo.Name);
            // Example: en-GB with no en-GB file falls back to the en-US entry; any other unmatched
            // culture gives 0.
            if (langInfo == null && cultureInfo.Name.StartsWith("en-"))
                langInfo = AllLangs.FirstOrDefault(li => li.Culture == "en-US");
            return langInfo != null ? langInfo.LangId : 0;
        }

        public static void SetLanguage(int langId)
        {
            // Reselecting the current id does nothing, and an id not in the loaded list throws.
            if (LanguageId == langId)
                return;
            if (langId == 0)
            {
                LanguageId = 0;
                lang = null;
                return;
            }
            var curLang = AllLangs.FirstOrDefault(li => li.LangId == langId);
            if (curLang == null)
                throw new Exception();
            LanguageId = langId;
            lang = curLang;
        }
    }

    [Serializable]
    public sealed class DicItem
    {
        /// <summary>
        /// Слово на иностранном языке
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Foreign;
        /// <summary>
        /// Русская фраза
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public string Russian;
    }

    [Serializable]
    public sealed class LangInfo
    {
        [System.Xml.Serialization.XmlAttribute]
        public int LangId { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string Culture { get; set; }
        [System.Xml.Serialization.XmlAttribute]
        public string DisplayName { get; set; }

        public DicItem[] Items
        {
            get
            {
                // Copies the dictionary values into a fresh array so the items serialize as a
                // plain array.
                var itemArray = new DicItem[items.Count];
                int index = -1;
                foreach (var dicItem in items.Values)
                    itemArray[++index] = dicItem;
                return itemArray;
            }

            set
            {
                if (value == null)
                    return;
                items.Clear();
                foreach (var dicItem in value)
                    items[dicItem.Russian] = dicItem;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public string this[string phrase]
        {
            get
            {
                DicItem item;
                // An entry with an empty Foreign text counts as untranslated, and the phrase
                // itself is returned.
                if (items.TryGetValue(phrase, out item) && !string.IsNullOrEmpty(item.Foreign))
                    return item.Foreign;
                return phrase;
            }
        }

        public void Add(DicItem item)
        {
            items[item.Russian] = item;
        }

        private readonly Dictionary<string, DicItem> items = new Dictionary<string, DicItem>();
    }
}
