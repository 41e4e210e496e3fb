using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;

namespace Alsaren.IUS.Common.Utilities
{
    /// <summary>
    /// Looks texts up by key in the resource of the current language. A resource is a JSON object
    /// of key and text; a key with no text in it is given back as it is.
    /// </summary>
    public static class TranslateHelper
    {
        private static readonly Dictionary<string, Dictionary<string, string>> _resources = new Dictionary<string, Dictionary<string, string>>();

        private static string _defaultSystemLanguage = "English";

        public static string CurrentLanguage { get; set; } = "English";

        public static IReadOnlyList<string> SupportedLanguages { get; } = new[] { "Chinese", "English", "Portuguese", "Romanian" };

        /// <summary>
        /// Takes the language of the operating system as the default and current language.
        /// </summary>
        public static void Initialize(string systemLanguage)
        {
            _defaultSystemLanguage = systemLanguage;
            CurrentLanguage = systemLanguage;
        }

        public static string GetDefaultSystemLanguage()
        {
            return _defaultSystemLanguage;
        }

        /// <summary>
        /// The region of the current UI culture: Chinese for zh, Romania for ro, else English.
        /// </summary>
        public static LanguageEnum IsChineseCultureInfo()
        {
            var name = CultureInfo.CurrentUICulture.Name;
            if (name.StartsWith("zh"))
            {
                return LanguageEnum.Chinese;
            }
            return name.StartsWith("ro") ? LanguageEnum.Romania : LanguageEnum.English;
        }

        public static void AddLanguageResource(string language, string json)
        {
            var texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
            lock (_resources)
            {
                _resources[language] = texts;
            }
        }

        public static string Translate(this string key)
        {
            lock (_resources)
            {
                if (key != null && CurrentLanguage != null && _resources.TryGetValue(CurrentLanguage, out var texts) && texts.TryGetValue(key, out var text))
                {
                    return text;
                }
            }
            return key;
        }
    }
}
