/*
 * Modal page for a shared exam record that shows the patient page and a set of buttons depending
 * on whether the record is finished. The constructor builds the four commands, subscribes to the
 * record manager's finished event and starts Initialize, which asks the cloud client for the
 * record's state. An open record shows write report, forward and finish. A finished record shows
 * only review. When ExamRecordFinished is raised for this record id, the page switches to the
 * review-only layout. Each button opens another page or calls the record manager.
 */
using System;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels.Section;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels
{
    class ShareExamRecordPageViewModel : ModalPageViewModel, IShareExamRecordPageViewModel
    {
        #region Fields

        /// <summary>
        /// Taken from the parameter once and used by every manager call and the id filter in the
        /// finished handler.
        /// </summary>
        private readonly string _examRecordId;

        private readonly IUIManager _uiManager;

        private readonly IExamRecordManager _recordManager;

        private readonly ShareExamRecordMessageParameter _shareExamRecordMessageParameter;

        #endregion

        #region Constructors

        public ShareExamRecordPageViewModel(ShareExamRecordMessageParameter shareExamRecordMessageParameter)
        {
            _shareExamRecordMessageParameter = shareExamRecordMessageParameter;
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _recordManager = AppManager.Instance.GetManager<IExamRecordManager>();
            _examRecordId = shareExamRecordMessageParameter.ExamRecordId;
            WriteReportCommand = new ButtonCommand(OnWriteReportCommandExecute, "")
            {
                Description = "AddReport"
            };
            ShareExamRecordCommand = new ButtonCommand(OnShareExamRecordCommandExecute, "")
            {
                Description = "Forward"
            };
            ReviewReportCommand = new ButtonCommand(OnReviewReportExecute, "ReviewReport");
            FinishCommand = new ButtonCommand(OnExecuteFinish, "Finish");

            PatientPageViewModel = new PatientPageViewModel(_examRecordId);

            // Keeps the buttons in step when the record is finished elsewhere, until the page
            // closes.
            _recordManager.ExamRecordFinished += OnExamRecordFinished;
            // Initialize is async void, so the constructor returns before the state check
            // completes. Until then, the commands keep whatever visibility ButtonCommand starts
            // with.
            Initialize();
        }

        #endregion

        #region Properties

        public PatientPageViewModel PatientPageViewModel { get;  }

        public ButtonCommand WriteReportCommand { get; }

        public ButtonCommand ShareExamRecordCommand { get; }

        public ButtonCommand ReviewReportCommand { get; }

        public ButtonCommand FinishCommand { get; }
        #endregion

        #region Implemented Methods

        private async void Initialize()
        {
            try
            {
                IsBusy = true;
                var isFinished =
                    await
                        AppManager.Instance.GetManager<IvCloudClientManager>()
                            .Remedical.CheckRecordFinishedOrNotAsync(_examRecordId);

                // A finished record leaves only review visible. An open record shows the other
                // three buttons.
                WriteReportCommand.IsVisible = !isFinished;
                ShareExamRecordCommand.IsVisible = !isFinished;
                ReviewReportCommand.IsVisible = isFinished;
                FinishCommand.IsVisible = !isFinished;
            }
            catch (Exception e)
            {
                // If the check fails, the error is logged and the button visibility is left as it
                // was; finally still clears IsBusy.
                Logger.WriteLineError($"ExamRecordInfoViewModel - Initialize ex:{e}");
            }
            finally
            {
                IsBusy = false;
            }

        }

        #endregion

        #region Event Behaviour

        /// <summary>
        /// The buttons are not changed here. They switch only through OnExamRecordFinished. A
        /// failure is logged and reported with a hint.
        /// </summary>
        private async void OnExecuteFinish(object obj)
        {
            try
            {
                IsBusy = true;
                await _recordManager.FinishRecordAsync(_examRecordId);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Finish exam record failed, ex: {e}");
                _uiManager.ShowHintMessage("FinishExamRecordFailed");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fetches the record, wraps it for the reports list and opens that page, then sets the
        /// manager's SelectedExamRecord after ShowPageAsync returns.
        /// </summary>
        private async void OnReviewReportExecute(object obj)
        {
            IsBusy = true;
            var examRecord = await _recordManager.GetExamRecordByIdAsync(_examRecordId);
            IsBusy = false;
            var reportsViewModel = new ReportsListViewModel(_examRecordId)
            {
                ExamViewModel = new ExamRecordViewModel(examRecord)
            };
            await _uiManager.ShowPageAsync<IReportsListViewModel>(reportsViewModel, false, true);
            _recordManager.SelectedExamRecord = examRecord;
        }

        private async void OnShareExamRecordCommandExecute(object obj)
        {
            // The original share parameter is passed on unchanged to the page for choosing
            // friends.
            await _uiManager.ShowPageAsync<IShareExamRecordToFriendsPageViewModel>(new ShareExamRecordToFriendsPageViewModel(_shareExamRecordMessageParameter), false, false);
        }

        //点击写报告按钮查看病例报告
        private async void OnWriteReportCommandExecute(object obj)
        {
            // IsBusy covers only the fetch and is cleared before the editor page opens.
            IsBusy = true;

            var examRecord = await _recordManager.GetExamRecordByIdAsync(_examRecordId);

            IsBusy = false;

            // If no record is found, nothing opens and no message is shown. Otherwise,
            // SelectedExamRecord is set before the editor is created.
            if (examRecord != null)
            {
                _recordManager.SelectedExamRecord = examRecord;
                var newReportEditorPage = new NewReportEditorPageViewModel(examRecord);
                await _uiManager.ShowPageAsync<INewReportEditorPageViewModel>(newReportEditorPage, true, false);
            }
        }

        private void OnExamRecordFinished(object sender, ExamRecordFinishedArgs eventArg)
        {
            // Events for other records are ignored, so one page only reacts to its own record.
            if (eventArg.ExamRecordId != _examRecordId)
            {
                return;
            }
            WriteReportCommand.IsVisible = false;
            ShareExamRecordCommand.IsVisible = false;
            FinishCommand.IsVisible = false;
            ReviewReportCommand.IsVisible = true;
        }

        protected override void OnClosedRequest()
        {
            // Unsubscribing before the base close stops later events from updating a closed page.
            _recordManager.ExamRecordFinished -= OnExamRecordFinished;
            base.OnClosedRequest();
        }

        #endregion
    }
}
