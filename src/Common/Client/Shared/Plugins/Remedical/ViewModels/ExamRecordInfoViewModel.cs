/*
 * Shows the exam data of a single exam record and offers actions on it: writing or reviewing a
 * report, forwarding the record, finishing it, and closing the page. The constructor resolves the
 * cloud client and exam record managers, subscribes to ExamRecordFinished, and starts Initialize
 * without awaiting it, so loading continues after construction. When connected, Initialize sets
 * which commands are visible from the record's finished state. OnExamRecordFinished later switches
 * to the finished layout for this record's Id. Closing unsubscribes from the record manager before
 * raising ClosedRequest.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Report.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class ExamRecordInfoViewModel : ExamRecordInfoViewModelBase, IShareExamRecordPageViewModel
    {
        #region private field

        /// <summary>
        /// Taken from the share parameter and used for every load, finish and report call.
        /// </summary>
        private readonly string _examRecordId;
        private readonly ShareExamRecordMessageParameter _shareExamRecordMessageParameter;
        private readonly IExamRecordManager _recordManager;
        private IvCloudClientManager _cloudClientManager;

        #endregion

        #region public property

        #region overrides of BasePageViewModel

        public event EventHandler ClosedRequest;
        public event EventHandler MinimizedRequest;

        public bool IsClosed { get; set; }

        #endregion

        public ButtonCommand CloseCommand { get; }
        public ButtonCommand WriteReportCommand { get; }
        public ButtonCommand ShareExamRecordCommand { get; }
        public ButtonCommand ReviewReportCommand { get; }
        public ButtonCommand FinishCommand { get; }

        #endregion

        #region constructor

        public ExamRecordInfoViewModel(ShareExamRecordMessageParameter shareExamRecordMessageParameter)
        {
            _shareExamRecordMessageParameter = shareExamRecordMessageParameter;
            _examRecordId = shareExamRecordMessageParameter.ExamRecordId;
            _cloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            CloseCommand = new ButtonCommand(OnExecuteClose, "Close");
            WriteReportCommand = new ButtonCommand(OnWriteReportCommandExecute,
                "WriteReport");

            ShareExamRecordCommand = new ButtonCommand(OnShareExamRecordCommandExecute,
                "Forward");

            ReviewReportCommand = new ButtonCommand(OnReviewReportExecute,
                                    "ReviewReport");
            FinishCommand = new ButtonCommand(OnExecuteFinish,
                "Finish");

            _recordManager = AppManager.Instance.GetManager<IExamRecordManager>();
            _recordManager.ExamRecordFinished += OnExamRecordFinished;

            // Initialize is async void, so the constructor returns before data or command
            // visibility are set, and its exceptions are logged inside it.
            Initialize();
        }

        #endregion

        #region override BasePageViewModel

        public bool CanLeave()
        {
            return true;
        }

        #endregion

        public void OnClosed()
        {
        }

        /// <summary>
        /// A failed finish shows a hint, and the error is logged only while the client is
        /// connected. A disconnected client gets a relogin hint instead. Command visibility is not
        /// changed here; OnExamRecordFinished changes it when the manager raises the event for this
        /// record.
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
                if (_cloudClientManager.IsConnected)
                {
                    Logger.WriteLineError($"Finish exam record failed, ex: {e}");
                    UiManager.ShowHintMessage("FinishExamRecordFailed");
                }
                else
                {
                    UiManager.ShowHintMessage("AccountRelogining");
                }
            }
            finally
            {
                IsBusy = false;
            }
        }

        #region Private

        private async void Initialize()
        {
            try
            {
                IsBusy = true;

                // Offline, the record's data is not loaded and only Write Report is shown.
                if (_cloudClientManager.IsConnected)
                {
                    var examDatas = (await ExamDataManager.GetExamDatasByExamRecordIdAsync(_examRecordId));
                    AddItems(examDatas);
                    // Checked after the items are added, so a failure here leaves the items shown
                    // but the command visibility as it was.
                    var isFinished = await _cloudClientManager.Remedical.CheckRecordFinishedOrNotAsync(_examRecordId);

                    // A finished record offers only Review Report. An unfinished one offers write,
                    // forward and finish.
                    WriteReportCommand.IsVisible = !isFinished;
                    ShareExamRecordCommand.IsVisible = !isFinished;
                    ReviewReportCommand.IsVisible = isFinished;
                    FinishCommand.IsVisible = !isFinished;
                }
                else
                {
                    WriteReportCommand.IsVisible = true;
                    ShareExamRecordCommand.IsVisible = false;
                    ReviewReportCommand.IsVisible = false;
                    FinishCommand.IsVisible = false;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"ExamRecordInfoViewModel - Initialize ex:{e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async void OnShareExamRecordCommandExecute(object obj)
        {
            await UiManager.ShowPageAsync<IShareExamRecordToFriendsPageViewModel>(
               new ShareExamRecordToFriendsPageViewModel(_shareExamRecordMessageParameter), false);
        }

        private async void OnWriteReportCommandExecute(object obj)
        {
            // If the manager returns null for this Id, the report editor is not opened.
            var examRecord = await _recordManager.GetExamRecordByIdAsync(_examRecordId);
            if (examRecord != null)
            {
                var report = new NewReportEditorPageViewModel(examRecord);
                await UiManager.ShowPageAsync<INewReportEditorPageViewModel>(report, true);
            }
        }

        private async void OnReviewReportExecute(object obj)
        {
            await UiManager.ShowPageAsync<IReportsListViewModel>(new ReportsListViewModel(_examRecordId), false);
        }

        private void OnExamRecordFinished(object sender, ExamRecordFinishedArgs eventArg)
        {
            // The manager raises this event for any record, so notices for other Ids are ignored.
            if (eventArg.ExamRecordId != _examRecordId)
            {
                return;
            }
            WriteReportCommand.IsVisible = false;
            ShareExamRecordCommand.IsVisible = false;
            FinishCommand.IsVisible = false;
            ReviewReportCommand.IsVisible = true;
        }

        protected virtual void OnExecuteClose(object o)
        {
            // The finish handler is released here, before ClosedRequest is raised.
            _recordManager.ExamRecordFinished -= OnExamRecordFinished;
            OnClosedRequest();
        }

        /// <summary>
        /// Empty override, so toggling grouping by application does not rebuild the groups on this
        /// page.
        /// </summary>
        protected override void OnIsGroupbyApplicationValueChanged(object sender, EventArgs eventArgs)
        {
        }

        protected virtual void OnClosedRequest()
        {
            // Raised with EventArgs.Empty; with no subscribers, nothing happens.
            ClosedRequest?.Invoke(this, EventArgs.Empty);
        }

        #endregion
    }
}
