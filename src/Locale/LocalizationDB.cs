/*
 * Loads localized strings from the Localization XML asset in Resources into a key lookup, and
 * returns text in the current language. Awake loads the data, then picks Russian when the system
 * language is Russian and English otherwise. SaveToFile and LoadFromFile write and read the same
 * XML under the project's Assets/Resources folder on disk, and they only touch the serialized
 * items list.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Locale
{
    public class LocalizationDB : MonoBehaviour
    {
        public LanguageCode currentLanguage;
        public static LocalizationDB Instance;
        [SerializeField]
        private List<LocalizationString> items = new List<LocalizationString>();
        /// <summary>
        /// Filled only by LoadFromResourcesFolder and never cleared, so a later load only adds keys
        /// that are not already present.
        /// </summary>
        public Dictionary<string, LocalizationString> localizationContainer = new Dictionary<string, LocalizationString>();

        private readonly String FilePath = "Localization.xml";

        void Awake()
        {
            Instance = this;
            LoadFromResourcesFolder();

            switch (Application.systemLanguage)
            {
                case SystemLanguage.Russian:
                    currentLanguage = LanguageCode.RU;
                    break;
                default:
                    currentLanguage = LanguageCode.EN;
                    break;
            }
        }

        public String GetStringByKey(String key)
        {
            if (localizationContainer.ContainsKey(key))
            {
                LocalizationString ls = localizationContainer[key];
                return ls.GetText(currentLanguage);

            }
                // A missing key yields the literal text notext rather than null.
                return "notext";
        }

        public void SaveToFile()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<LocalizationString>));
            using (FileStream stream = new FileStream(Directory.GetCurrentDirectory() + "/Assets/Resources/" + FilePath, FileMode.Create))
            {
                serializer.Serialize(stream, items);
            }


        }

        /// <summary>
        /// Replaces items only; the lookup keeps its earlier contents until LoadFromResourcesFolder
        /// runs.
        /// </summary>
        public void LoadFromFile()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<LocalizationString>));
            using (FileStream stream = new FileStream(Directory.GetCurrentDirectory() + "/Assets/Resources/" + FilePath, FileMode.Open))
            {
                items = (List<LocalizationString>)serializer.Deserialize(stream);
            } 
        }


        public void LoadFromResourcesFolder()
        {
            XmlSerializer serializer = new XmlSerializer(typeof(List<LocalizationString>));
            // The resource name is the file name before its first dot, because Resources.Load
            // takes names without an extension. The asset must exist for asset.text to be read.
            TextAsset asset = (TextAsset)Resources.Load(FilePath.Split('.')[0], typeof(TextAsset));

            using (StringReader stream = new StringReader(asset.text))
            {
                items = (List<LocalizationString>)serializer.Deserialize(stream);
                foreach (var i in items)
                {

                    // When keys are duplicated, the first entry wins.
                    if (!localizationContainer.ContainsKey(i.key))
                    {
                        localizationContainer.Add(i.key, i);
                    }
                }
            }
        }
    }

    [Serializable]
    public class LocalizationString
    {

        public String key;
        public List<LocalizationItem> items;

        public String GetText(LanguageCode lCode)
        {
            // Each string must carry an item for every language in use, because Find returns null
            // otherwise and reading text then throws.
            return items.Find(item => item.code == lCode).text;
        }

    }

    [Serializable]
    public class LocalizationItem
    {

        public LanguageCode code;
        public String text;
    }
}
