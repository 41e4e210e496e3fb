/*
 * Wraps one stored report as a list row. The constructor reads the id, report type, update time
 * and author display name from the report's element values, and decides which commands exist. The
 * report type string drives the rest: remote reports start as submitted, only local reports show
 * the delete command, and on personal-computer logins non-local reports also get a QR share
 * command. Opening a report needs a cloud connection and picks either a read-only preview or an
 * editor, and deleting goes through the report manager.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class ReportItemViewModel : DeletedViewModel
    {
        private readonly INewReportManager _reportManager;
        private readonly IUIManager _uiManager;
        private readonly IPlatformManager _platformManager;
        private readonly IvCloudClientManager _ivCloudClientManager;

        private bool _isSelected;
        private bool _isSubmited;

        public ReportInfo ReportInfo { get; private set; }
        public string ReportType { get; private set; }
        public string Name { get; private set; }

        public string DownloadCode { get; private set; }
        public string Id { get; private set; }
        public DateTime UpdateTime { get; private set; }

        /// <summary>
        /// The setter raises change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                _isSelected = value;
                OnPropertyChanged(() => IsSelected);
            }
        }
        public string ReportName { get; private set; }

        public bool IsSubmited
        {
            get { return _isSubmited; }
            set
            {
                if (_isSubmited == value)
                    return;
                _isSubmited = value;
                OnPropertyChanged(() => IsSubmited);
            }
        }

        /// <summary>
        /// When true, opening shows the read-only preview instead of the editor, even for the
        /// signed-in user's own report.
        /// </summary>
        public bool IsFinished { get; set; }

        public ICommand OpenCommand { get; }
        public ICommand CopyCommand { get; }

        public ReportItemViewModel(ReportInfo reportInfo, Action beginAction, Action endAction) : base(beginAction, endAction)
        {
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _reportManager = AppManager.Instance.GetManager<INewReportManager>();
            ReportInfo = reportInfo;
            Id = reportInfo.Id;
            Name = GetCreateUserName(reportInfo.ElementValues);
            // Report type and update time are optional keys. When they are absent, ReportType
            // stays null and UpdateTime keeps its default value, and a null type matches neither
            // the remote nor the local type checked below.
            if (reportInfo.ElementValues.ContainsKey(ElementTag.ReportType))
                ReportType = reportInfo.ElementValues[ElementTag.ReportType].GetValue().ToString();
            if (reportInfo.ElementValues.ContainsKey(ElementTag.UpdateTime))
                UpdateTime = (DateTime) reportInfo.ElementValues[ElementTag.UpdateTime].GetValue();

            // Compares against the string form of the RemoteReport member, so a report whose
            // ReportType element has that text starts as submitted.
            IsSubmited = ReportType == Alsaren.miviVel.Report.Shared.Interfaces.ReportType.RemoteReport.ToString();
            ReportName = TranslateHelper.Translate(ReportType);

            OpenCommand = new ButtonCommand(OnExecuteOpen, "Open");

            _ivCloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();

            // Only local reports offer deletion.
            DeleteCommand.IsVisible = ReportType == Alsaren.miviVel.Report.Shared.Interfaces.ReportType.LocalReport.ToString();

            // CopyCommand stays null for mobile logins and for local reports, so a binding to it
            // gets no command in those cases.
            if (_platformManager.LoginSource == LoginSource.PersonalComputer)
            {
                if (ReportType != Alsaren.miviVel.Report.Shared.Interfaces.ReportType.LocalReport.ToString())
                    CopyCommand = new ButtonCommand(OnExecuteCopy, "GetReportQrCode");
            }
        }

        /// <summary>
        /// Picks the author name in priority order: a first or last name wins, then the nickname,
        /// then the user name, then the report physician element, and finally the translated
        /// NoValue text. Blank or whitespace-only values count as missing.
        /// </summary>
        private string GetCreateUserName(Dictionary<ElementTag, IElementValue> elementValues)
        {
            var userName = string.Empty;
            var nickName = string.Empty;
            var firstName = string.Empty;
            var lastName = string.Empty;

            if (elementValues.ContainsKey(ElementTag.CreateUserName))
                userName = elementValues[ElementTag.CreateUserName].GetValue().ToString();
            if (elementValues.ContainsKey(ElementTag.CreateUserNickName))
                nickName = elementValues[ElementTag.CreateUserNickName].GetValue().ToString();
            if (elementValues.ContainsKey(ElementTag.CreateUserFirstName))
                firstName = elementValues[ElementTag.CreateUserFirstName].GetValue().ToString();
            if (elementValues.ContainsKey(ElementTag.CreateUserLastName))
                lastName = elementValues[ElementTag.CreateUserLastName].GetValue().ToString();
            if (!string.IsNullOrWhiteSpace(firstName) || !string.IsNullOrWhiteSpace(lastName))
            {
                // With first name "A" and last name "B", Chinese gives "BA" with no separator and
                // any other language gives "A B". A missing part leaves an empty slot, so last
                // name "B" alone gives " B" outside Chinese.
                if (TranslateHelper.CurrentLanguage == "Chinese")
                    return $"{lastName}{firstName}";

                return $"{firstName} {lastName}";
            }
            return !string.IsNullOrWhiteSpace(nickName)
                ? nickName
                : (!string.IsNullOrWhiteSpace(userName)
                    ? userName
                    : (elementValues.ContainsKey(ElementTag.ReportPhysician)
                        ? elementValues[ElementTag.ReportPhysician].GetValue().ToString()
                        : TranslateHelper.Translate("NoValue")));
        }

        /// <summary>
        /// Shows the share popup for this report as an exam-report share keyed by the report id.
        /// </summary>
        private async void OnExecuteCopy(object o)
        {
            var reportShareVm = new ShareRemedicalPageViewModel(ShareType.ExamReport, ReportInfo.Id);
            reportShareVm.ShowSharePopup();
        }

        /// <summary>
        /// Nothing opens without a cloud connection; the user gets the NetWarn hint instead. A
        /// missing RecordId or CreateUserId element throws from the dictionary indexer, and that
        /// error is logged.
        /// </summary>
        private async void OnExecuteOpen(object o)
        {
            try
            {
                if (_ivCloudClientManager.IsConnected)
                {
                    var localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
                    var examManger = AppManager.Instance.GetManager<IExamRecordManager>();
                    string examRecordId = ReportInfo.ElementValues[ElementTag.RecordId].GetValue().ToString();
                    // The currently selected exam record is used when there is one, and the id
                    // lookup runs only when nothing is selected.
                    ExamRecord recordInfo = examManger.SelectedExamRecord ?? examManger.GetExamRecordById(examRecordId);

                    // A report created by another account, or one marked finished, opens as a
                    // preview. Only the signed-in author's unfinished report opens in the editor.
                    if (ReportInfo.ElementValues[ElementTag.CreateUserId].GetValue().ToString() != localDataManager.AccountId || IsFinished)
                    {
                        NewPreviewReportPageViewModel previewReportPageViewModel =
                            new NewPreviewReportPageViewModel(ReportInfo);
                        await _uiManager.ShowPageAsync<INewPreviewReportPageViewModel>(previewReportPageViewModel, false);
                    }
                    else
                    {
                        INewReportEditorPageViewModel reportEditorPageViewModel =
                            new NewReportEditorPageViewModel(recordInfo, ReportInfo.Clone())
                            {
                                IsSaveReportCache = false
                            };
                        await _uiManager.ShowPageAsync<INewReportEditorPageViewModel>(reportEditorPageViewModel, true);
                    }
                }
                else
                {
                    AppManager.Instance.GetManager<IUIManager>()
                        .ShowHintMessage("NetWarn");
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Open Report Exception :{ex}");
            }
        }

        /// <summary>
        /// Deletes through the report manager's local-report path, and does nothing when there is
        /// no ReportInfo.
        /// </summary>
        protected override void ExecuteDelete()
        {
            if (ReportInfo != null)
                _reportManager.DeleteLocalReport(ReportInfo);
        }
    }
}
