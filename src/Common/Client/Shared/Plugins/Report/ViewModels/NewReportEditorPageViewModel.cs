using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels
{
    /// <summary>
    /// The report editor of an exam record: a new report (no reportInfo) or a copy of a stored one.
    /// The element values are edited in ReportInfo; the template is chosen among the report
    /// templates; SaveCommand keeps the report on this computer, SubmitCommand uploads it and
    /// drops the local copies of the record, PreviewCommand shows it.
    /// </summary>
    public class NewReportEditorPageViewModel : ModalPageViewModel, INewReportEditorPageViewModel
    {
        private readonly INewReportManager _reportManager;
        private readonly IUIManager _uiManager;
        private readonly IPlatformManager _platformManager;
        private readonly ExamRecord _examRecord;
        private ReportTemplateDocument _selectedReportTemplate;

        /// <summary>
        /// True for a new report: the upload then keeps the report cache of the record.
        /// </summary>
        public bool IsSaveReportCache { get; set; }

        public ReportInfo ReportInfo { get; }

        public IReadOnlyList<ReportTemplateDocument> ReportTemplates { get; }

        public ReportTemplateDocument SelectedReportTemplate
        {
            get { return _selectedReportTemplate; }
            set
            {
                if (_selectedReportTemplate != value)
                {
                    _selectedReportTemplate = value;
                    OnPropertyChanged(() => SelectedReportTemplate);
                }
            }
        }

        public LocalImageTabItemViewModel LocalImages { get; }

        public OBGraphTabItemViewModel OBGraphImages { get; }

        public ButtonCommand SaveCommand { get; }

        public ButtonCommand PreviewCommand { get; }

        public NewReportEditorPageViewModel(ExamRecord examRecord, ReportInfo reportInfo = null)
        {
            _reportManager = AppManager.Instance.GetManager<INewReportManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _examRecord = examRecord;
            IsSaveReportCache = reportInfo == null;

            _reportManager.InitializeReportData(examRecord, reportInfo);
            var reportData = _reportManager.ReportData;
            ReportInfo = reportData.NewReportInfo;
            LocalImages = new LocalImageTabItemViewModel(reportData);
            OBGraphImages = new OBGraphTabItemViewModel(reportData);

            var reportTemplateManager = AppManager.Instance.GetManager<IReportTemplateManager>();
            reportTemplateManager.Refresh();
            ReportTemplates = reportTemplateManager.ReportTemplates.ToList();
            // Templates are matched by name: the refreshed list holds new instances.
            SelectedReportTemplate = ReportTemplates.FirstOrDefault(t => t.Name == ReportInfo?.Template?.Name)
                                     ?? ReportInfo?.Template as ReportTemplateDocument;

            SaveCommand = new ButtonCommand(OnSave, "Save");
            PreviewCommand = new ButtonCommand(OnPreview, "Preview");

            // The stored images of the record come in after the report can already be edited.
            _reportManager.InitializeReportDataAsync(examRecord.Id);
        }

        private void OnSave(object o)
        {
            try
            {
                // The template is set only on save, so preview and submit use the one the report
                // already holds.
                ReportInfo.Template = SelectedReportTemplate;
                _reportManager.SaveReport(ReportInfo);
                _uiManager.ShowHintMessage("SaveSuccess");
                IsSaveReportCache = false;
                OnClosedRequest();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Save report exception: {ex}");
            }
        }

        private async void OnPreview(object o)
        {
            try
            {
                await _uiManager.ShowPageAsync<INewPreviewReportPageViewModel>(new NewPreviewReportPageViewModel(ReportInfo), false);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Preview report exception: {ex}");
            }
        }

        /// <summary>
        /// A report whose image element is empty asks first whether to go on without images.
        /// Preview images are made anew on each submit.
        /// </summary>
        protected override void OnExecuteSubmitCommand(object o)
        {
            try
            {
                if (ReportInfo.ElementValues.TryGetValue(ElementTag.ReportImages, out var images))
                {
                    var hasImage = images != null;
                    if (images is ImageListElementValue imageList)
                    {
                        hasImage = imageList.Value.Any();
                    }
                    if (!hasImage && _uiManager.ShowMessageBox("Warning", "ContinueWithoutImageConfirmation", MessageBoxButtonEnum.YesNo) != MessageBoxResult.Yes)
                    {
                        return;
                    }
                }
                ReportInfo.PreviewImages.Clear();
                if (_platformManager.ReportPreviewImagesGenerater != null)
                {
                    ReportInfo.PreviewImages.AddRange(_platformManager.ReportPreviewImagesGenerater.GenerateReportPreviewImages(ReportInfo));
                }
                _reportManager.ReportUploader.Upload(_reportManager.ReportData, !IsSaveReportCache);
                _reportManager.DeleteLocalReports(_examRecord.Id);
                base.OnExecuteSubmitCommand(o);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Submit report exception: {ex}");
            }
        }

        protected override void DoDispose()
        {
            LocalImages.Dispose();
            OBGraphImages.Dispose();
            base.DoDispose();
        }
    }
}
