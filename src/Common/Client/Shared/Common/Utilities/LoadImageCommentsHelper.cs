/*
 * Loads image comment lists from an INI file embedded in this assembly, picking the Chinese file
 * when the current language is Chinese and the English one otherwise. LoadComments fills a static
 * cache. GetItems then looks up a list by a key built from category and id, returning an empty
 * list when absent. Only the first key/value of each section is used.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Alsaren.IUS.Common.Configuration;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    class LoadImageCommentsHelper
    {
        private static readonly IDictionary<string, IEnumerable<string>> Items = new Dictionary<string, IEnumerable<string>>();

        private const string CommentsEnglishName = ".Common.ImageComments.ImageCommentsEnglish.ini";
        private const string CommentsChineseName = ".Common.ImageComments.ImageCommentsChinese.ini";
        private const string KeyPrefix = "Comments";
        private const char SplitSymbol = '*';


        public static void LoadComments()
        {

            // The cache loads only once per process, so a later language change does not reload
            // it; if the first load stored nothing, the next call tries again.
            if (Items.Any())
            {
                return;
            }
            var sources = LoadData(GetCommentFileName());
            if (sources == null)
            {
                return;
            }

            foreach (var source in sources)
            {
                var firstItem = source.Items.FirstOrDefault();
                if (firstItem.Equals(default(KeyValuePair<string, string>)))
                {
                    continue;
                }
                var values = ParseValue(firstItem.Value).ToList();
                if (!Items.ContainsKey(firstItem.Key) && values.Any())
                {
                    Items.Add(firstItem.Key, values);
                }
            }

        }

        public static IEnumerable<string> GetItems(string applicationId, string applicationCategory)
        {
            // For category "A" and id "7" the key is Comments_A_7, which must match the first key
            // of a section in the INI file.
            var key = $"{KeyPrefix}_{applicationCategory}_{applicationId}";
            if (Items.ContainsKey(key))
            {
                return Items[key];
            }
            return new List<string>();
        }

        private static string GetCommentFileName()
        {
            return TranslateHelper.CurrentLanguage == "Chinese" ? CommentsChineseName : CommentsEnglishName;
        }

        /// <summary>
        /// For "x**y*x" this yields x and y: empty pieces from adjacent or trailing separators are
        /// dropped and repeats are removed.
        /// </summary>
        private static IEnumerable<string> ParseValue(string value)
        {
            return value.Split(SplitSymbol).Where(m => !string.IsNullOrEmpty(m)).Distinct();
        }

        private static IEnumerable<ConfigSection> LoadData(string iniFileName)
        {
            var assembly = typeof(LoadImageCommentsHelper).Assembly;
            var assemblyName = assembly.GetName().Name;
            // The resource name is the assembly name followed by the constant, which starts with a
            // dot; a missing resource returns null and LoadComments then does nothing.
            using (var commentStream = assembly.GetManifestResourceStream($"{assemblyName}{iniFileName}"))
            {
                if (commentStream == null)
                    return null;
                using (var reader = new StreamReader(commentStream))
                {
                    var configManager = new ConfigManager();
                    return configManager.GetSections(reader.ReadToEnd());
                }
            }
        }
    }
}
