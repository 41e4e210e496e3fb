/*
 * Holds report templates in a change-notifying in-memory list backed by the local data manager's
 * storage, and keeps the default template's Id in the "DefaultReportTemplates" user setting. On
 * mobile-device logins, the constructor writes two embedded JSON templates into
 * MiviVelFolder/ReportTemplates. LoadDataBeforeShowMainPage fills the list once and picks the
 * default, and Refresh reconciles the list with storage by Id and UpdateTime. Save and delete
 * change the list and storage together, and every list change is forwarded as
 * ReportTemplateCollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Setting.Shared.ConfigModel.Parameters;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.ReportTemplate
{
    public class ReportTemplateManager : ClientManager, IReportTemplateManager, ILoadDataBeforeShowMainPageManager
    {

        private readonly ILocalDataManager _localDataManager;
        private readonly ISystemManager _systemManager;

        /// <summary>
        /// Changes are reported through OnReportTemplatesCollectionChanged, which is passed in at
        /// construction.
        /// </summary>
        private readonly NotificationList<ReportTemplateDocument> _reportTemplates;
        private readonly EnumStringParameter _reportTemplateParameter;

        /// <summary>
        /// Writing this field directly, as Save and InitializeDefaultReportTemplate do, skips
        /// persisting; only the DefaultReportTemplate setter saves the Id.
        /// </summary>
        private ReportTemplateDocument _defaultReportTemplate;

        public event EventHandler<CollectionChangedArgs<ReportTemplateDocument>> ReportTemplateCollectionChanged;
        public event EventHandler<ReportTemplateDocument> CurrentTemplateChanged;

        /// <summary>
        /// Returns a new list on each call, so callers get a snapshot they cannot use to change the
        /// managed list.
        /// </summary>
        public IReadOnlyList<ReportTemplateDocument> ReportTemplates => _reportTemplates.ToList();

        public ReportTemplateDocument DefaultReportTemplate
        {
            get => _defaultReportTemplate;
            set
            {
                if (_defaultReportTemplate != value)
                {
                    _defaultReportTemplate = value;
                    SetDefaultReportTemplate();
                }
            }
        }

        public ReportTemplateManager()
        {
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();

            _reportTemplates = new NotificationList<ReportTemplateDocument>(OnReportTemplatesCollectionChanged);
            // May be null; SetDefaultReportTemplate and InitializeDefaultReportTemplate both
            // tolerate that.
            _reportTemplateParameter = _systemManager.GetParameter<EnumStringParameter>("DefaultReportTemplates");
            InitializeReportTemplates();
        }


        public void LoadDataBeforeShowMainPage()
        {
            // LoadAllTemplates returns early when the list already has items, so calling this
            // again adds no duplicates but still re-picks the default.
            LoadAllTemplates();
            InitializeDefaultReportTemplate();
        }
        public void DeleteReportTemplate(ReportTemplateDocument reportTemplateDocument)
        {
            // Matched by Id, and storage is deleted only when the template is in the list.
            var item = _reportTemplates.FirstOrDefault(t => t.Id == reportTemplateDocument.Id);
            if (item != null)
            {
                _reportTemplates.Remove(item);
                _localDataManager.Delete(reportTemplateDocument);
            }
        }

        public void SaveReportTemplate(ReportTemplateDocument reportTemplateDocument)
        {
            reportTemplateDocument.UpdateTime = DateTime.Now;

            // Saving a template with Id A and name "X" over a stored A/"X" gets a new Guid here,
            // then takes A back from the name match below and replaces the entry at its index.
            // Renamed to an unused "Y", it keeps the new Guid and is added as a separate entry.
            if (_reportTemplates.FirstOrDefault(t => t.Id == reportTemplateDocument.Id) != null)
            {
                reportTemplateDocument.Id = Guid.NewGuid().ToString();
            }


            var item = _reportTemplates.FirstOrDefault(t => t.Name == reportTemplateDocument.Name);
            if (item == null)
            {
                _reportTemplates.Add(reportTemplateDocument);
            }
            else
            {
                reportTemplateDocument.Id = item.Id;
                var index = _reportTemplates.IndexOf(item);
                _reportTemplates.Remove(item);
                _reportTemplates.Insert(index, reportTemplateDocument);
                // Only the field is updated; the persisted Id is unchanged because the replacement
                // took the old item's Id.
                if (_defaultReportTemplate == item)
                {
                    _defaultReportTemplate = reportTemplateDocument;
                }
            }
            _localDataManager.Store(reportTemplateDocument);
        }

        public void SetUserDefinedFolder(string defaultFolder, string userDefinedFolder)
        {
        }

        public void Refresh()
        {
            var reportTemplates = _localDataManager.GetAll<ReportTemplateDocument>().ToList();
            var reportTemplateIds = reportTemplates.Select(t => t.Id);
            // Built before any additions, so it holds only listed templates whose Id no longer
            // exists in storage.
            var removableTemplates = _reportTemplates.Where(r => !reportTemplateIds.Contains(r.Id)).ToList();

            foreach (var reportTemplate in reportTemplates)
            {
                var oldTemplate = _reportTemplates.FirstOrDefault(t => t.Id == reportTemplate.Id);
                if (oldTemplate == null)
                {
                    _reportTemplates.Add(reportTemplate);
                }
                else if (oldTemplate.UpdateTime != reportTemplate.UpdateTime)
                {
                    // Changed templates replace the old entry at the same index, keeping the list
                    // order.
                    var index = _reportTemplates.IndexOf(oldTemplate);
                    _reportTemplates.Remove(oldTemplate);
                    _reportTemplates.Insert(index, reportTemplate);
                }
            }

            foreach (var reportTemplate in removableTemplates)
            {
                if (_defaultReportTemplate == reportTemplate)
                {
                    // Assign the first template as the default template
                    DefaultReportTemplate = _reportTemplates.FirstOrDefault();
                }
                // After removals, the stored default Id is looked up again below, falling back by
                // language if it is gone.
                _reportTemplates.Remove(reportTemplate);
            }

            InitializeDefaultReportTemplate();
        }

        private void LoadAllTemplates()
        {
            if (_reportTemplates.Any())
            {
                return;
            }
            var predefinedReportTemplates =
                _localDataManager.GetAll<ReportTemplateDocument>();
            _reportTemplates.AddRange(predefinedReportTemplates);
        }

        private void InitializeDefaultReportTemplate()
        {
            // A stored Id that matches is set through the field, so nothing is saved; the language
            // fallback below goes through the property and persists its choice.
            _defaultReportTemplate = _reportTemplates.FirstOrDefault(v => v.Id == _reportTemplateParameter?.Value);
            if (_defaultReportTemplate == null)
            {
                var curLan = TranslateHelper.CurrentLanguage;
                // Case-insensitive match on "Chinese"; any other language uses the English default
                // Id. If that template is absent, the default stays null.
                if (string.Compare("Chinese", curLan, StringComparison.OrdinalIgnoreCase) == 0)
                   DefaultReportTemplate = _reportTemplates.FirstOrDefault(t => t.Id == CommonConst.DefaultChineseReportTemplateId);
                else
                    DefaultReportTemplate = _reportTemplates.FirstOrDefault(t => t.Id == CommonConst.DefaultEnglishReportTemplateId);
            }
        }

        private void OnReportTemplatesCollectionChanged(object sender, CollectionChangedArgs<ReportTemplateDocument> e)
        {
            ReportTemplateCollectionChanged?.Invoke(this, e);
        }

        private void SetDefaultReportTemplate()
        {
            try
            {
                // Nothing is written when the setting or the default is missing; save errors are
                // logged, not thrown.
                if (_reportTemplateParameter != null && _defaultReportTemplate != null)
                {
                    _reportTemplateParameter.Value = _defaultReportTemplate.Id;
                    _systemManager.SaveUserSetting();
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Set {_defaultReportTemplate?.Name} to default report template error: {ex}");
            }
        }

        /// <summary>
        /// 初始化报告模板资源
        /// </summary>
        [SuppressMessage("Microsoft.Reliability", "CA2000:释放对象", Justification = "<挂起>")]
        private void InitializeReportTemplates()
        {
            IPlatformManager platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            // Runs only for mobile-device logins, from the constructor, before any templates are
            // loaded.
            if (platformManager.LoginSource == LoginSource.MobileDevice)
            {
                string pluginNamespace = this.GetType().Assembly.GetName().Name;
                string rootReportPath = Path.Combine(platformManager.MiviVelFolder, "ReportTemplates");
                if (!Directory.Exists(rootReportPath))
                {
                    Directory.CreateDirectory(rootReportPath);
                }

                // 添加Default模板
                string templateChinesePath = $"{rootReportPath}/Default.json";
                // The resource name is built from the assembly name; File.Create overwrites the
                // file on each construction, and an empty file is left if the resource is not
                // found.
                string resouce = $"{pluginNamespace}.Resource.ReportTemplates.Default.json";
                using (var stream = this.GetType().Assembly.GetManifestResourceStream(resouce))
                using (var write = File.Create(templateChinesePath))
                {
                    stream?.CopyTo(write);
                }
                var path = $"{rootReportPath}/Default_en.json";
                resouce = $"{pluginNamespace}.Resource.ReportTemplates.Default_en.json";
                using (var stream = this.GetType().Assembly.GetManifestResourceStream(resouce))
                using (var write = File.Create(path))
                {
                    stream?.CopyTo(write);
                }
            }
        }
    }
}
