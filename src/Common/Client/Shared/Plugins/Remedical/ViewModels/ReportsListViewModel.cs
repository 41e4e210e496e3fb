/*
 * Lists the reports stored on the server for one exam record. The constructor starts an
 * asynchronous fetch through the report manager without waiting for it, so Reports starts empty
 * and fills after construction returns. Each report becomes a ReportItemViewModel whose busy
 * callbacks set this page's IsBusy on the main dispatcher. Items are marked submitted and
 * finished, so opening any of them shows the preview page.
 */
using System;
using System.Collections.ObjectModel;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class ReportsListViewModel : BasePageViewModel, IReportsListViewModel
    {
        private readonly string _examRecordId;
        private readonly INewReportManager _reportManager;
        private ReportItemViewModel _selectedReport;
        public ObservableCollection<ReportItemViewModel> Reports { get; private set; }
        public ExamRecordViewModel ExamViewModel { get; set; }

        /// <summary>
        /// On mobile logins a null assignment is ignored, so the selection there can be changed but
        /// never cleared. Other logins accept null.
        /// </summary>
        public ReportItemViewModel SelectedReport
        {
            get { return _selectedReport; }
            set
            {
                IPlatformManager platformManager = AppManager.Instance.GetManager<IPlatformManager>();
                if (value == null && platformManager.LoginSource == LoginSource.MobileDevice)
                    return;
                _selectedReport = value;
                OnPropertyChanged(() => SelectedReport);
            }
        }

        public ReportsListViewModel(string examRecordId)
        {
            _examRecordId = examRecordId;
            Reports = new ObservableCollection<ReportItemViewModel>();
            _reportManager = AppManager.Instance.GetManager<INewReportManager>();
            GetServerReports();
        }

        /// <summary>
        /// A failure in the fetch, or while building items, is only logged. Reports keeps whatever
        /// was added before the error.
        /// </summary>
        private async void GetServerReports()
        {
            try
            {
                Logger.WriteLineDebug($"GetServerReports begin _examRecordId:{_examRecordId}");
                var reports = await _reportManager.GetServerReports(_examRecordId);
                Logger.WriteLineDebug($"GetServerReports end _examRecordId:{_examRecordId}");

                IPlatformManager platformManager = AppManager.Instance.GetManager<IPlatformManager>();

                foreach (var report in reports)
                {
                    var reportItemViewModel = new ReportItemViewModel(report,
                            () => { platformManager.MainDispatcher.Invoke(() => { IsBusy = true; }); },
                            () => { platformManager.MainDispatcher.Invoke(() => { IsBusy = false; }); })
                    {
                        // These flags override the item constructor's own choice. IsSubmited
                        // becomes true even for local reports, and IsFinished sends OnExecuteOpen
                        // to the preview branch.
                        IsSubmited = true,
                        IsFinished = true
                    };

                    Reports.Add(reportItemViewModel);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ReportsListViewModel -GetServerReports - error:{ex}");
            }
        }
    }
}
