/*
 * Keeps an observable list of report items in step with the report manager's ReportInfo
 * collection, and applies each added or removed batch on the main dispatcher. A removal deletes
 * the matching item by Id. Additions skip Ids already present and drop local reports once the exam
 * is finished. Remote reports are placed in a block at the front, with local reports after them.
 * Each item gets callbacks that set IsBusy on the main thread. The subscription made in the
 * constructor is removed at disposal only on PC.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Alsaren.IUS.Common.Args;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Report;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Report.Shared.Interfaces;
using Alsaren.miviVel.Report.Shared.Models;
using ReportInfo = Alsaren.miviVel.Report.Shared.Models.ReportInfo;

// ReSharper disable once CheckNamespace

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels
{
    public class ReportsTabItemViewModel : TabItemViewModel, IReportsPageViewModel
    {
        #region fields

        private readonly INewReportManager _newReportManager;
        private readonly IPlatformManager _platformManager;
        private ReportItemViewModel _selectedReport;

        private bool _isHideAddCommand;

        #endregion

        #region public event
        public event EventHandler ClosedRequest;

        public event EventHandler MinimizedRequest;
        #endregion
        #region properties

        public bool IsClosed { get; set; }

        public ObservableCollection<ReportItemViewModel> Reports { get; private set; }

        public ReportItemViewModel SelectedReport
        {
            get { return _selectedReport; }
            set
            {
                var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
                // On mobile logins a null selection is ignored, so once a report is selected the
                // selection cannot be cleared there; other platforms accept null.
                if (value == null && platformManager.LoginSource == LoginSource.MobileDevice) return;

                _selectedReport = value;
                OnPropertyChanged(() => SelectedReport);
            }
        }

        public bool IsHideAddCommand
        {
            get
            {
                return _isHideAddCommand;
            }
            set
            {
                if (_isHideAddCommand == value)
                {
                    return;
                }
                _isHideAddCommand = value;
                OnPropertyChanged(() => IsHideAddCommand);
            }
        }

        public ExamRecordViewModel ExamViewModel { get; set; }

        /// <summary>
        /// Read only when items are created: it decides whether local reports are added and is
        /// copied into each new item, so a later change leaves existing items as they are.
        /// </summary>
        public bool IsFinished { get; set; }
        #endregion

        #region ctor

        public ReportsTabItemViewModel()
            : base("LoadingReports")
        {
            _newReportManager = AppManager.Instance.GetManager<INewReportManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            Description = "Report";
            Reports = new ObservableCollection<ReportItemViewModel>();

            _newReportManager.ReportInfosCollectionChanged += OnReportInfosCollectionChanged;
        }

        private void OnReportInfosCollectionChanged(object sender, CollectionChangedArgs<ReportInfo> e)
        {
            if (e.RemovedItems != null)
            {
                foreach (var item in e.RemovedItems)
                {
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        // Searches from the end and removes only the first match for each removed
                        // Id; an Id that is not in the list is ignored.
                        for (var i = Reports.Count - 1; i >= 0; i--)
                        {
                            if (Reports[i].ReportInfo.Id == item.Id)
                            {
                                Reports.RemoveAt(i);
                                break;
                            }
                        }
                    });
                }
            }

            if (e.AddedItems != null)
            {
                for (var i = 0; i < e.AddedItems.Count(); i++)
                {
                    var item = e.AddedItems.ElementAt(i);
                    // An item whose Id is already in Reports is skipped, so a report already shown
                    // is not added twice.
                    if (Reports.FirstOrDefault(c => c.Id == item.Id) != null) continue;
                    ReportItemViewModel itemvm = null;
                    // Local reports default to the end of the list.
                    int index = Reports.Count;
                    // The report type is compared as text against the enum member's name.
                    if (item.ElementValues[ElementTag.ReportType].GetValue().ToString() == ReportType.LocalReport.ToString())
                    {
                        // Once IsFinished is true, local reports are not added at all and itemvm
                        // stays null.
                        if (!IsFinished)
                        {
                            itemvm = new ReportItemViewModel(item, () =>
                            {
                                _platformManager.MainDispatcher.Invoke(() => { IsBusy = true; });
                            }, () =>
                            {
                                _platformManager.MainDispatcher.Invoke(() => { IsBusy = false; });
                            })
                            {
                                IsSubmited = false,
                                IsFinished = IsFinished
                            };
                        }
                    }
                    else
                    {
                        itemvm = new ReportItemViewModel(item, () =>
                        {
                            _platformManager.MainDispatcher.Invoke(() => { IsBusy = true; });
                        }, () =>
                        {
                            _platformManager.MainDispatcher.Invoke(() => { IsBusy = false; });
                        })
                        {
                            IsSubmited = true,
							IsFinished = IsFinished
                        };
                        // Remote reports go right after the existing remote ones. For example,
                        // with Reports = [remote A, remote B, local C], a new remote D gets index
                        // 2 and the list becomes [A, B, D, C].
                        index = Reports.Count(r => r.ReportType == ReportType.RemoteReport.ToString());
                    }
                    if (itemvm != null)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            Reports.Insert(index, itemvm);
                        });
                    }
                }
            }
        }
        #endregion

        #region methods

        protected override void DoDispose()
        {
            // The handler is detached only when the platform is PC; on other platforms it stays
            // attached.
            if (_platformManager.OSType == OSType.PC)
            {
                _newReportManager.ReportInfosCollectionChanged -= OnReportInfosCollectionChanged;
            }
        }

        #endregion
        public bool CanLeave()
        {
            // Never blocks leaving this tab.
            return true;
        }

        public void OnClosed()
        {
        }
    }
}
