/*
 * Stores term templates as JSON files, with one folder per template name and one file per language
 * inside it, under a TermTemplate folder in the account's folder. Store writes a template's
 * categories, and Get reads one back by a "name|language" key. GetAll lists template names only,
 * and Delete removes a whole template folder. OnInitialize must run first, because it sets the
 * folder path that the other methods use.
 */
using System.Collections.Generic;
using System.IO;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Term;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    internal class TermTemplateStorage : StorageBase
    {
        private string _storageFolder;
        private const string JsonExtension = ".json";
        protected override void OnInitialize()
        {
            _storageFolder = Path.Combine(PlatformManager.AccountIdFolder, "TermTemplate");
            CreateFolderIfNotExist(_storageFolder);
        }

        public override void Store<T>(T model)
        {
            // Models of any other type are ignored without error.
            var termTemplate = model as TemplateStorageInfo;
            if (termTemplate != null)
            {
                var templateFolder = Path.Combine(_storageFolder, termTemplate.TemplateName);
                if (!Directory.Exists(templateFolder))
                {
                    Directory.CreateDirectory(templateFolder);
                }
                // For template "Abdomen" in language "en", the file is
                // TermTemplate/Abdomen/en.json.
                var fileName = Path.Combine(templateFolder, string.Format("{0}{1}", termTemplate.Language, JsonExtension));
                var termTemplateJson = JsonHelper.SerializerToJsonString(termTemplate.TermCategories, true);
                FileHelper.SaveFile(fileName, System.Text.Encoding.UTF8.GetBytes(termTemplateJson));
            }
        }

        public override T Get<T>(string key)
        {
            // The key must contain '|'. For example, "Abdomen|en" reads
            // TermTemplate/Abdomen/en.json, while a key without '|' makes arr[1] throw
            // IndexOutOfRangeException. The full key, not only the name, is passed to the result.
            var arr = key.Split('|');
            var templateFile = Path.Combine(_storageFolder, arr[0], string.Format("{0}{1}", arr[1], JsonExtension));
            if (File.Exists(templateFile))
            {
                var content = File.ReadAllText(templateFile);
                var termCategories = JsonHelper.DeserializerJsonResult<List<TermCategory>>(content);
                if (termCategories != null)
                {
                    var termTemplate = new TemplateStorageInfo(termCategories, key);
                    return termTemplate as T;
                }
            }
            return default(T);
        }

        public override IEnumerable<T> GetAll<T>()
        {
            var resultList = new List<TemplateStorageInfo>();
            var directories = Directory.GetDirectories(_storageFolder);
            foreach (var directory in directories)
            {
                // Splits on '/' when the path contains one and on '\' otherwise, so
                // "...\TermTemplate\Abdomen" yields "Abdomen". These entries carry no categories.
                char c = directory.Contains("/") ? '/' : '\\';
                var data = directory.Split(c);
                var name = data[data.Length - 1];
                var template = new TemplateStorageInfo(null, name);
                resultList.Add(template);
            }
            // For any T other than TemplateStorageInfo or a type it converts to by reference, the
            // cast yields null.
            return resultList as IEnumerable<T>;
        }

        public override void Delete<T>(string id)
        {
            // Removes every language file of the template at once; id is the template folder name.
            if (typeof (T) == typeof (TemplateStorageInfo))
            {
                var avatarPath = Path.Combine(_storageFolder, id);
                if (Directory.Exists(avatarPath))
                {
                    Directory.Delete(avatarPath, true);
                }
            }
        }
    }
}
