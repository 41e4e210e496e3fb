/*
 * Loads and saves report template documents as JSON, merging built-in templates from the
 * platform's default template folder with user-defined ones in the account's ReportTemplates
 * folder. Get looks in the default folder first and falls back to the user folder. GetAll filters
 * defaults by the current language, drops user templates whose Id matches a kept default, and
 * marks the remaining user ones as custom. Delete removes a file only for templates marked custom,
 * so built-in files are never deleted through this class.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Concurrent;
using System.IO;
using Alsaren.IUS.Common.Interfaces;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.Models;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using System.Linq;
using Alsaren.miviVel.Report.Shared;
using Alsaren.miviVel.Common.Client.Shared.Common;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    internal class ReportTemplateStorage : StorageBase
    {
        /// <summary>
        /// One serializer instance serves every read and write in this storage.
        /// </summary>
        private readonly IReportTemplateSerializer _reportTemplateSerializer = new ReportTemplateJsonSerializer();

        private const string JsonExtension = ".json";

        private string _userDefinedFileFolder;
        private readonly IPlatformManager _platformManager;

        public ReportTemplateStorage()
        {
            // The base constructor resolves the same manager into PlatformManager. This field is
            // used for the account folder, and the base field for the default template folder.
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
        }

        protected override void OnInitialize()
        {
            // The folder is only computed here and not created.
            _userDefinedFileFolder = Path.Combine(_platformManager.AccountIdFolder, "ReportTemplates");
        }

        public override void Store<T>(T model)
        {
            if (model is ReportTemplateDocument reportInfo)
            {
                // The file is named after the template's Name, while Get takes the file name as
                // its key and GetAll compares templates by Id.
                var fileName = Path.Combine(_userDefinedFileFolder, reportInfo.Name + JsonExtension);
                reportInfo.Save(fileName, _reportTemplateSerializer);
            }
        }

        public override T Get<T>(string key)
        {
            if (typeof(T) == typeof(ReportTemplateDocument))
            {
                var fileName = Path.Combine(PlatformManager.DefaultReportTemplateFolder, key + JsonExtension);

                // A null result from the default folder is what triggers the fallback to the user
                // folder, so a user file with the same name is only read when no default exists.
                var info = _reportTemplateSerializer.DeSerialize(fileName);

                if (info == null)
                {
                    fileName = Path.Combine(_userDefinedFileFolder, key + JsonExtension);

                    info = _reportTemplateSerializer.DeSerialize(fileName);
                }

                return info as T;
            }

            // Unlike the other storages, an unsupported type throws instead of returning null.
            throw new NotSupportedException("Get report template failed: type is not ReportTemplateDocument.");
        }

        public override IEnumerable<T> GetAll<T>()
        {
            var returnList = new List<T>();

            if (typeof(T) == typeof(ReportTemplateDocument))
            {
                // The extension check is an ordinal string compare, so a file ending in ".JSON" is
                // skipped.
                var defaultFileInfo = GetFilesByPath(PlatformManager.DefaultReportTemplateFolder).Where(f => f.Extension == JsonExtension);
                var userDefinedFileInfo = GetFilesByPath(_userDefinedFileFolder).Where(f => f.Extension == JsonExtension);

                var defaultReportList = defaultFileInfo.Select(LoadReportTemplateDocument<T>)
                                                       .Where(reportTemplateInfo => reportTemplateInfo != null).ToList();

                var currentLanguage = TranslateHelper.CurrentLanguage;
                // In Chinese mode, defaults whose Id is in the English id list are dropped. In
                // every other language, those in the Chinese id list are dropped.
                if (string.Compare("Chinese", currentLanguage, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    defaultReportList = defaultReportList.Where(a => !CommonConst.lstEnglishIds.Contains(a.Id)).ToList();
                }
                else
                {
                    defaultReportList = defaultReportList.Where(a => !CommonConst.lstChineseIds.Contains(a.Id)).ToList();
                }

                returnList.AddRange(defaultReportList.OfType<T>());

                var defaultTemplateIds = defaultReportList.Select(t=>t.Id);
                
                var customFileInfo = userDefinedFileInfo.Select(LoadReportTemplateDocument<T>)
                                                        .Where(reportTemplateInfo => reportTemplateInfo != null).ToList();

                // Iterating over a ToList copy lets items be removed from customFileInfo without
                // breaking the enumeration.
                foreach (var result in customFileInfo.ToList().Where(t=> defaultTemplateIds.Contains(t.Id)))
                {
                        customFileInfo.Remove(result);
                }

                foreach (var result in customFileInfo)
                {
                    // Setting IsCustom here is what later allows Delete to remove these templates.
                    result.IsCustom = true;
                }

                returnList.AddRange(customFileInfo.OfType<T>());
            }
            return returnList;
        }

        public override void Delete<T>(T model)
        {
            if (model is ReportTemplateDocument reportInfo && reportInfo.IsCustom)
            {
                FileHelper.DeleteFile(Path.Combine(_userDefinedFileFolder, reportInfo.Name + JsonExtension));
            }
        }

        /// <summary>
        /// T is unused. It only lets this method be passed directly to Select.
        /// </summary>
        private IReportTemplateDocument LoadReportTemplateDocument<T>(FileInfo fileInfo) where T : class, IStorage
        {
            return _reportTemplateSerializer.DeSerialize(fileInfo.FullName);
        }
    }
}
