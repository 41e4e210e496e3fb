using System.Collections.Generic;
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

        public static string CurrentLanguage { get; set; } = "English";

        public static void AddLanguageResource(string language, string json)
        {
            var texts = JsonConvert.DeserializeObject<Dictionary<string, string>>(json) ?? new Dictionary<string, string>();
            lock (_resources)
            {
                _resources[language] = texts;
            }
        }

        public static string Translate(string key)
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
