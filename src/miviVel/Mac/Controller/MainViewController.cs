/*
 * Drives the main window's exam-record browser: exam records are fetched through the record
 * manager into RemedicalTable, and picking a row loads that record's exam data into
 * RemoteExamTable and its reports into ReportInfoTable. The lifecycle sets the order:
 * ViewWillAppear preloads local, account and template data, then ViewDidAppear resolves the
 * managers from AppManager, subscribes to account, connection, upgrade and plugin events, and
 * builds the record view. The selected record id, the cached record list and the Reports list are
 * shared by the button handlers. Most table rebuilds go through the platform main dispatcher, and
 * scrolling near the bottom pages in more records through a static event.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AppKit;
using Foundation;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Report.Shared.Models;
using miviVel.Mac.Helpers;
using miviVel.Mac.MacControls;
using Report = Alsaren.miviVel.Report.Shared.Interfaces;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Report.Shared.Interfaces;
using CoreGraphics;

namespace miviVel.Mac.Controller
{
    [Register("MainViewController")]
    public partial class MainViewController : NSViewController
    {
        #region members
        /// <summary>
        /// Id of the record picked in RemedicalTable, read from a cell identifier.
        /// OnExamRecordRefresh resets it to empty, and the complete, revert and report actions do
        /// nothing while it is empty or matches no cached record.
        /// </summary>
        string _examRecordId = string.Empty;
        /// <summary>
        /// Snapshot list copied from the manager's ExamRecords. Id lookups and table rebuilds use
        /// this copy, so it is replaced after each fetch; a record the manager holds but this list
        /// lacks cannot be selected or opened.
        /// </summary>
        List<ExamRecord> _examRecords { get; set; }

        /// <summary>
        /// Search text as of the last edit end, compared so that pressing return on unchanged text
        /// does not refetch.
        /// </summary>
        string _searchStr = string.Empty;

        #region remedical members / properties
        IExamRecordManager _examRecordManager;
        IExamDataManager _examDataManager;
        INewReportManager _reportManager;

        /// <summary>
        /// First tab of RemedicalTab, kept so the filter check boxes can remove it and later
        /// reinsert the same item.
        /// </summary>
        NSTabViewItem _remoteImagesTab;
        /// <summary>
        /// The three window controllers are created on first use through MacHelper and reused
        /// afterwards.
        /// </summary>
        NSWindowController _displayWindowController;
        NSWindowController _reportPreviewWindowController;
        NSWindowController _reportEditorController;
        /// <summary>
        /// Static flag meant to let only one paging fetch run at a time; ExecuteSearchMore tests
        /// and sets it under _searchMoreLock.
        /// </summary>
        static bool _isSearchingMore;
        static object _searchMoreLock = new object();
        /// <summary>
        /// Taken by both open-button handlers around their work.
        /// </summary>
        object _btnLock = new object();
        object _refreshLock = new object();
        /// <summary>
        /// Set by the ReportInfoTable selection callback in RefreshReports; read by the open and
        /// delete handlers.
        /// </summary>
        ReportItemViewModel _selectedReportItem;           //保存报告选中项的ViewModel

        /// <summary>
        /// Rows behind ReportInfoTable. Each added report is inserted at the index equal to the
        /// count of remote reports already listed, and the list is emptied on every record refresh.
        /// </summary>
        public List<ReportItemViewModel> Reports { get; set; }

        #endregion remedical members / properties

        #region common members / properties
        IPlatformManager _platformManager;
        IvCloudClientManager _miviVelClientManager;
        ILocalDataManager _localDataManager;
        IAccountManager _accountManager;
        /// <summary>
        /// Maps feature names to plugin types; only "Remedical" is mapped, so any other feature
        /// name is ignored by OnFeatureCollectionChanged.
        /// </summary>
        Dictionary<string, PluginType> _plugins;
        string _userName;
        byte[] _accountHeadIconSource;
        bool _hasLoadUserInfo = false;

        /// <summary>
        /// Avatar bytes, replaced only when an account update carries a SmallAvatar item; the
        /// setter is private.
        /// </summary>
        public byte[] AccountHeadIconSource
        {
            get => _accountHeadIconSource;
            private set
            {
                _accountHeadIconSource = value;
            }
        }

        /// <summary>
        /// Shown name: the account's full name, or its display name when the full name is blank or
        /// whitespace.
        /// </summary>
        public string UserName
        {
            get => _userName;
            private set
            {
                _userName = value;
            }
        }
        #endregion
        #endregion members

        #region outlets
        /// <summary>
        /// Interface Builder outlets bound through the registered controller name;
        /// ReleaseDesignerOutlets disposes each one.
        /// </summary>
        [Outlet]
        NSButton CompleteButton { get; set; }

        [Outlet]
        NSButton DeleteReportButton { get; set; }

        [Outlet]
        NSButton FinishedCheckBox { get; set; }

        [Outlet]
        NSImageView LeftImage { get; set; }

        [Outlet]
        NSImageView LoadingImage { get; set; }

        [Outlet]
        NSButton OpenRemoteExamButton { get; set; }

        [Outlet]
        NSButton OpenReportButton { get; set; }

        [Outlet]
        NSTabView RemedicalTab { get; set; }

        [Outlet]
        NSTableView RemedicalTable { get; set; }

        [Outlet]
        NSView RemedicalView { get; set; }

        [Outlet]
        NSTableView RemoteExamTable { get; set; }

        [Outlet]
        NSButton ReportButton { get; set; }

        [Outlet]
        NSTableView ReportInfoTable { get; set; }

        [Outlet]
        NSButton RevertButton { get; set; }

        [Outlet]
        NSSearchField SearchText { get; set; }

        [Outlet]
        NSButton TODOCheckBox { get; set; }
        #endregion outlets

        #region init
        /// <summary>
        /// Called by the native runtime when the registered controller is loaded; all setup waits
        /// for the view lifecycle methods.
        /// </summary>
        public MainViewController(IntPtr handle) : base(handle)
        {
        }

        /// <summary>
        /// Loads local data before the view is shown, so the managers already hold it when InitData
        /// runs in ViewDidAppear.
        /// </summary>
        public override void ViewWillAppear()
        {
            base.ViewWillAppear();
            LoadLocalDataBeforeShowMainPage();
        }

        public override void ViewDidAppear()
        {
            base.ViewDidAppear();
            MacHelper.SetMainWindow(View.Window);
            // Styling runs before InitData, so the loading image already has its image before the
            // first refresh unhides it.
            InitStyle();
            InitData();
        }

        /// <summary>
        /// Detaches the handlers that InitData attached to the account manager, the client manager,
        /// its upgrader and the plugin container, so those sources stop calling into this
        /// controller.
        /// </summary>
        public override async void ViewDidDisappear()
        {
            _accountManager.FeatureCollectionChanged -= OnFeatureCollectionChanged;
            _accountManager.AccountDetailUpdated -= OnAccountDetailUpdated;

            _miviVelClientManager.AccountRelogining -= OnConnectionOffLine;
            _miviVelClientManager.AccountRelogin -= OnAccountRelogin;
            _miviVelClientManager.Upgrader.NewVersionFound -= OnUpgradePackageFound;
            _miviVelClientManager.ConnectionReplaced -= OnConnectionReplaced;
            _miviVelClientManager.AccountPasswordChanged -= OnAccountPasswordChanged;
            ClientPluginContainer.PluginCollectionChanged -= OnPluginCollectionChanged;

            base.ViewDidDisappear();
        }

        /// <summary>
        /// Sets the exam-data row height, gives LeftImage a coloured layer, and loads the "loading"
        /// data asset as the spinner image that fetches show and hide.
        /// </summary>
        void InitStyle()
        {
            RemoteExamTable.RowHeight = 150;
            //底部背景色
            LeftImage.WantsLayer = true;
            // The preceding WantsLayer assignment gives the view a backing layer; without it Layer
            // would be null here.
            LeftImage.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;

            LoadingImage.Image = new NSImage(new NSDataAsset("loading").Data);
        }

        /// <summary>
        /// Order matters here: managers are resolved before any subscription, account handlers are
        /// attached before LoadDataAfterShowMainPage so any update it raises reaches
        /// OnAccountDetailUpdated, and the record view is built last because it relies on
        /// _platformManager for dispatching.
        /// </summary>
        void InitData()
        {

            _plugins = new Dictionary<string, PluginType>
            {
                {"Remedical", PluginType.Remedical},
            };

            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();

            _accountManager.AccountDetailUpdated += OnAccountDetailUpdated;
            _accountManager.FeatureCollectionChanged += OnFeatureCollectionChanged;
            ClientPluginContainer.PluginCollectionChanged += OnPluginCollectionChanged;

            _miviVelClientManager.AccountRelogining += OnConnectionOffLine;
            _miviVelClientManager.AccountRelogin += OnAccountRelogin;
            _miviVelClientManager.Upgrader.StartCheckNewVersion(false);
            _miviVelClientManager.Upgrader.NewVersionFound += OnUpgradePackageFound;
            _miviVelClientManager.ConnectionReplaced += OnConnectionReplaced;
            _miviVelClientManager.AccountPasswordChanged += OnAccountPasswordChanged;
            LoadDataAfterShowMainPage();
            AppManager.Instance.GetManager<ILoginManager>().Logoff += OnLogoff;
            // Replays every plugin already available as newly added, so the Remedical view's
            // window visibility matches the plugins present at start-up.
            OnPluginCollectionChanged(null,
                new CollectionChangedArgs<IClientPlugin>(null, ClientPluginContainer.AvailablePlugins));
            InitRemedical();
        }
        #endregion init

        #region event
        [Action("OnCompleteButtonClick:")]
        void OnCompleteButtonClick(NSButton sender)
        {
            // A local async void lets the click return at once; all failures must be caught
            // inside, since nothing awaits this task.
            async void action()
            {
                try
                {
                    if (string.IsNullOrEmpty(_examRecordId))
                    {
                        return;
                    }

                    await _examRecordManager.FinishRecordAsync(_examRecordId);

                    // Local reports for the record are removed only after the server call
                    // succeeds; if it throws, they stay and the alert is shown.
                    _reportManager.DeleteLocalReports(_examRecordId);

                    // The refresh refetches the to-do list, clears the selected id and empties the
                    // report and exam-data tables.
                    OnExamRecordRefresh();
                }
                catch (Exception e)
                {
                    Logger.WriteLineError($"Finish exam record failed, ex: {e}");
                    // The alert goes through the main dispatcher because this catch can run after
                    // an await.
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        MacHelper.AlertWithTranslate("FinishExamRecordFailed");
                    });
                }
            }

            action();
        }

        [Action("OnRemedicalTableSelected:")]
        async void OnRemedicalTableSelected(NSTableView sender)
        {
            // SelectedRow is -1 when the selection is cleared; the shown state is then left as it
            // was.
            if (RemedicalTable.SelectedRow < 0)
            {
                return;
            }

            // The record id comes from the Identifier of the column-0 cell view in the selected
            // row, so the record table's delegate must put the record id there.
            var sCell = RemedicalTable.GetView(0, RemedicalTable.SelectedRow, false);
            _examRecordId = sCell?.Identifier;

            _platformManager.MainDispatcher.Invoke(() =>
            {
                // To-do rows offer Complete and Report; finished rows offer only Revert. The
                // exam-data open button waits for an exam-data row to be picked.
                if (TODOCheckBox.State == NSCellStateValue.On)
                {
                    CompleteButton.Hidden = false;
                    ReportButton.Hidden = false;
                    RevertButton.Hidden = true;
                }
                else
                {
                    CompleteButton.Hidden = true;
                    ReportButton.Hidden = true;
                    RevertButton.Hidden = false;
                }
                OpenRemoteExamButton.Hidden = true;
            });

            await ShowRecordInfo(_examRecordId);
        }

        /// <summary>
        /// Finds the record in the cached list, makes it the manager's selected record, fetches its
        /// exam data, and builds report data from it. When ReportData comes back null the exam-data
        /// table is left unchanged.
        /// </summary>
        async Task ShowRecordInfo(string examRecordId)
        {
            var examRecord = _examRecords.FirstOrDefault(r => r.Id == examRecordId);

            if (examRecord != null)
            {
                // Assigned before the fetch below, which takes no record argument.
                _examRecordManager.SelectedExamRecord = examRecord;

                await _examDataManager.GetSelectedExamDatasAsync(false);

                _reportManager.InitializeReportData(examRecord, null);

                if (_reportManager.ReportData != null)
                {
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        var rsDataSource = new RemoteExamTableDataSource(_reportManager.ReportData);
                        RemoteExamTable.DataSource = rsDataSource;
                        // A new delegate and data source pair is built for each record. The
                        // callback runs on exam-data selection: with no row it hides the open
                        // button; with a row it shows that button, hides the report buttons, and
                        // hands the row's exam data to the display window.
                        RemoteExamTable.Delegate = new RemoteExamTableDelegate(async () =>
                        {
                            if (RemoteExamTable.SelectedRow < 0)
                            {
                                _platformManager.MainDispatcher.Invoke(() =>
                                {
                                    OpenRemoteExamButton.Hidden = true;
                                });
                            }
                            else
                            {
                                _platformManager.MainDispatcher.Invoke(() =>
                                {
                                    OpenRemoteExamButton.Hidden = false;
                                    OpenReportButton.Hidden = true;
                                    DeleteReportButton.Hidden = true;
                                });

                                // The data source was built from this same ReportData, so row n
                                // maps to ExamDatas[n]; SelectedRow is cast from its native
                                // integer type to index the list.
                                var reportData = _reportManager.ReportData.ExamDatas[(int)RemoteExamTable.SelectedRow];

                                // The display window controller is created on the first exam-data
                                // selection and fed each later selection, so the open button only
                                // has to show it.
                                if (_displayWindowController == null)
                                {
                                    _displayWindowController =
                                        MacHelper.GetWindowController(WindowEnum.DisplayWindow, this);
                                }

                                if (_displayWindowController?.ContentViewController is DisplayViewController
                                    displayViewController)
                                {
                                    await displayViewController?.OnSelectExamRecordChanged(reportData);
                                }
                            }
                        }, rsDataSource);
                    });
                }
            }
        }

        [Action("OnRemedicalTableDoubleClick:")]
        void OnRemedicalTableDoubleClick(NSTableView sender)
        {
            // Double-clicking a record row goes through the open-exam handler with a null sender.
            OnOpenRemoteExamButtonClick(null);
        }


        [Action("OnDeleteButtonClick:")]
        void OnDeleteButtonClick(NSButton sender)
        {
            // Only asks the manager to delete the local report; the Reports list changes when the
            // manager raises ReportInfosCollectionChanged, handled below.
            if (_selectedReportItem != null && _selectedReportItem.ReportInfo != null)
            {
                _reportManager.DeleteLocalReport(_selectedReportItem.ReportInfo);
            }
        }

        /// <summary>
        /// Applies the manager's report additions and removals to Reports, then rebuilds
        /// ReportInfoTable. Changes arriving while no record row is selected are ignored.
        /// </summary>
        void OnReportInfosCollectionChanged(object sender, CollectionChangedArgs<ReportInfo> e)
        {
            if (RemedicalTable.SelectedRow < 0)
                return;

            #region remove report
            if (e.RemovedItems != null)
            {
                foreach (var item in e.RemovedItems)
                {
                    // Each removal is dispatched on its own; the backward scan removes only the
                    // first matching id, so an id listed twice keeps one row.
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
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
            #endregion remove report

            #region add report
            if (e.AddedItems != null)
            {
                for (var i = 0; i < e.AddedItems.Count(); i++)
                {
                    var item = e.AddedItems.ElementAt(i);
                    // Reports already listed under the same id are skipped, so a repeated add
                    // event does not duplicate rows.
                    var isExist = Reports.FirstOrDefault(c => c.Id == item.Id);
                    if (isExist != null)
                    {
                        continue;
                    }

                    ReportItemViewModel model = null;
                    var index = Reports.Count;

                    // The report type is read from the report's element values; every type other
                    // than a local report counts as submitted.
                    var reportType = item.ElementValues[ElementTag.ReportType].GetValue().ToString();
                    model = new ReportItemViewModel(item, null, null)
                    {
                        IsSubmited = reportType != Report.ReportType.LocalReport.ToString(),
                        IsFinished = false
                    };
                    // This count replaces the Reports.Count default set above. Example: with 2
                    // remote and 3 local rows, the new row goes to index 2, right after the remote
                    // ones.
                    index = Reports.Count(r => r.ReportType == Report.ReportType.RemoteReport.ToString());

                    if (model != null)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            Reports.Insert(index, model);
                        });
                    }
                }
            }
            #endregion add report 

            // Rebuilt once after every removal and insertion has been queued on the dispatcher.
            _platformManager.MainDispatcher.Invoke(RefreshReports);

        }
        /// <summary>
        /// Rebuilds ReportInfoTable from Reports with a new data source and selection callback,
        /// hiding both report buttons until a row is picked. The callback reads the report id from
        /// the column-1 cell view, stores the matching row, and lays out the buttons by report
        /// type.
        /// </summary>
        void RefreshReports()
        {
            OpenReportButton.Hidden = true;
            DeleteReportButton.Hidden = true;
            var datasource = new ReportTableDataSource(Reports);
            ReportInfoTable.DataSource = datasource;

            ReportInfoTable.Delegate = new ReportTableDelegate(() =>
            {
                if (ReportInfoTable.SelectedRow < 0)
                {
                    OpenReportButton.Hidden = true;
                    DeleteReportButton.Hidden = true;
                    return;
                }

                OpenReportButton.Hidden = false;

                var rsCell = ReportInfoTable.GetView(1, ReportInfoTable.SelectedRow, false);

                var selectId = rsCell?.Identifier;

                var report = Reports.Where(t => t?.ReportInfo?.Id == selectId).FirstOrDefault();
                if (report != null)
                {
                    _selectedReportItem = report;

                    // Remote reports cannot be deleted here, so Open sits alone at x 75; a local
                    // report shows Open at x 26 and Delete at x 130 side by side.
                    if (report.ReportType == Report.ReportType.RemoteReport.ToString())
                    {
                        DeleteReportButton.Hidden = true;
                        OpenReportButton.Frame = new CGRect(75, 13, 95, 30);
                    }
                    else
                    {
                        DeleteReportButton.Hidden = false;
                        OpenReportButton.Frame = new CGRect(26, 13, 95, 30);
                        DeleteReportButton.Frame = new CGRect(130, 13, 95, 30);
                    }
                }

                // For a remote report the preview window controller is created on first use and
                // told the new report id each time a row is picked.
                if (report != null && report.ReportType == Report.ReportType.RemoteReport.ToString())
                {
                    if (_reportPreviewWindowController == null)
                    {
                        _reportPreviewWindowController =
                            MacHelper.GetWindowController(WindowEnum.ReportPreviewWindow, this);
                    }

                    var controller = _reportPreviewWindowController?.ContentViewController as ReportPreviewViewController;
                    controller?.OnSelectReportChanged(selectId);
                }
            }, datasource);
        }

        /// <summary>
        /// Empties the exam-data table; its delegate gets no selection action.
        /// </summary>
        void ClearRemoteExamReports()
        {
            var source = new RemoteExamTableDataSource(null);
            RemoteExamTable.DataSource = source;
            RemoteExamTable.Delegate = new RemoteExamTableDelegate(null, source);
        }
        /// <summary>
        /// Opens the report editor for a new report (null report info) on the selected record and
        /// gives it OnExamRecordRefresh to call back. Nothing happens if no cached record matches
        /// _examRecordId, and any exception is logged.
        /// </summary>
        [Action("OnReportButtonClick:")]
        void OnReportButtonClick(NSButton sender)
        {
            try
            {
                ExamRecord examRecord =
                    _examRecords.FirstOrDefault(r => r.Id == _examRecordId);

                if (examRecord != null)
                {

                    if (_reportEditorController == null)
                    {
                        _reportEditorController =
                            MacHelper.GetWindowController(WindowEnum.ReportEditWindow, this);
                    }
                    if (_reportEditorController?.ContentViewController is ReportEditorViewController editController)
                    {
                        editController?.SetReportInfo(examRecord, null);
                        editController?.SetExamRecordRefreshAction(OnExamRecordRefresh);
                    }

                    _reportEditorController.Window.Title = TranslateHelper.Translate("AddReport");
                    _reportEditorController.ShowWindow(this);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ExamRecordViewmodel-OnExecuteReport:{ex}");
            }
        }
        [Action("OnOpenRemoteExamButtonClick:")]
        void OnOpenRemoteExamButtonClick(NSButton sender)
        {
            // The spinner is shown and hidden around ShowWindow on the same thread; the catch
            // hides it again if showing fails.
            lock (_btnLock)
            {
                try
                {
                    LoadingImage.Hidden = false;
                    _displayWindowController.ShowWindow(this);
                    LoadingImage.Hidden = true;
                }
                catch (Exception ex)
                {
                    LoadingImage.Hidden = true;
                    Logger.WriteLineError($"OnOpenRemoteExamButtonClick error:{ex}");
                }
            }
        }

        /// <summary>
        /// Remote reports open their exam-report share link, in the current language, through
        /// NSWorkspace. Local reports reopen the editor on the selected record with that report's
        /// info, titled with the patient name or "NoValue" when the name is empty.
        /// </summary>
        [Action("OnOpenReportButtonClick:")]
        void OnOpenReportButtonClick(NSButton sender)
        {
            lock (_btnLock)
            {
                try
                {
                    if (_selectedReportItem == null)
                        return;
                    if (_selectedReportItem.ReportType == Report.ReportType.RemoteReport.ToString())
                    {
                        var info = AppManager.Instance
                        .GetManager<IvCloudClientManager>()
                        .Share.GetShareInfo(ShareType.ExamReport, _selectedReportItem.ReportInfo.Id, TranslateHelper.CurrentLanguage);

                        NSWorkspace.SharedWorkspace.OpenUrl(new NSUrl(info.Url));

                    }
                    else
                    {
                        ExamRecord examRecord =
                            _examRecords.FirstOrDefault(r => r.Id == _examRecordId);

                        if (examRecord != null)
                        {
                            if (_reportEditorController == null)
                            {
                                _reportEditorController = MacHelper.GetWindowController(WindowEnum.ReportEditWindow, this);
                            }
                            if (_reportEditorController?.ContentViewController is ReportEditorViewController editController)
                            {
                                editController?.SetReportInfo(examRecord, _selectedReportItem.ReportInfo);
                                editController?.SetExamRecordRefreshAction(OnExamRecordRefresh);
                            }
                            _reportEditorController.Window.Title = string.IsNullOrEmpty(examRecord?.PatientName)
                            ? TranslateHelper.Translate("NoValue") : examRecord.PatientName;
                            _reportEditorController.ShowWindow(this);
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"OnOpenReportButtonClick error:{ex}");
                }
            }
        }

        /// <summary>
        /// Raised by the record manager; the finished record is dropped from the cached list and
        /// the table.
        /// </summary>
        void ExamRecordManager_ExamRecordFinished(object sender, ExamRecordFinishedArgs e)
        {
            RemoveRecordById(e.ExamRecordId);
        }

        /// <summary>
        /// Receives bounds changes of RemedicalTable's clip view, registered in InitRemedicalData.
        /// A vertical scroller value above 0.95 (for example 0.96, near the bottom) raises
        /// ScrollToEnd, which starts paging.
        /// </summary>
        [Export("boundsDidChangeNotification:")]
        public void BoundsDidChangeNotification(NSObject o)
        {
            var clv = (o as NSNotification)?.Object as NSClipView;
            if (RemedicalTable.EnclosingScrollView.VerticalScroller.FloatValue > 0.95)
            {
                ScrollToEnd?.Invoke(clv, null);
            }
        }

        /// <summary>
        /// Static, so it is shared by all instances, and its handlers stay attached until removed.
        /// </summary>
        public static event EventHandler ScrollToEnd;
        #endregion event
        #region remedical methods
        //初始化存图界面
        void InitRemedical()
        {
            InitRemedicalStyle(); //初始化样式
            InitRemedicalData(); //初始化数据
        }

        /// <summary>
        /// Detaches the three handlers attached in InitRemedicalData: record finished, report
        /// collection changed and ScrollToEnd.
        /// </summary>
        void DisposeRemedical()
        {
            _examRecordManager.ExamRecordFinished -= ExamRecordManager_ExamRecordFinished;
            _reportManager.ReportInfosCollectionChanged -= OnReportInfosCollectionChanged;
            ScrollToEnd -= OnScrollToEnd;
        }

        /// <summary>
        /// Styles the six action buttons the same way: the layer is enabled before it is used, with
        /// the app colour, a corner radius of 5, hidden until a selection applies, and a translated
        /// title. It also clears the table backgrounds and translates the tab labels.
        /// </summary>
        void InitRemedicalStyle()
        {
            //手术室存图列表底部按钮
            CompleteButton.WantsLayer = true;
            CompleteButton.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
            CompleteButton.Layer.CornerRadius = 5;
            CompleteButton.Hidden = true;
            CompleteButton.Title = TranslateHelper.Translate("Finish");

            ReportButton.WantsLayer = true;
            ReportButton.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
            ReportButton.Layer.CornerRadius = 5;
            ReportButton.Hidden = true;
            ReportButton.Title = TranslateHelper.Translate("Report");

            RevertButton.WantsLayer = true;
            RevertButton.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
            RevertButton.Layer.CornerRadius = 5;
            RevertButton.Hidden = true;
            RevertButton.Title = TranslateHelper.Translate("Recover");

            //在线图像列表下方按钮
            OpenRemoteExamButton.WantsLayer = true;
            OpenRemoteExamButton.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
            OpenRemoteExamButton.Layer.CornerRadius = 5;
            OpenRemoteExamButton.Hidden = true;
            OpenRemoteExamButton.Title = TranslateHelper.Translate("Open");

            //报告列表下方按钮
            OpenReportButton.WantsLayer = true;
            OpenReportButton.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
            OpenReportButton.Layer.CornerRadius = 5;
            OpenReportButton.Hidden = true;
            OpenReportButton.Title = TranslateHelper.Translate("Open");

            //手术室存图中报告列表下方按钮
            DeleteReportButton.WantsLayer = true;
            DeleteReportButton.Layer.BackgroundColor = NSColor.FromRgb(122, 196, 254).CGColor;
            DeleteReportButton.Layer.CornerRadius = 5;
            DeleteReportButton.Hidden = true;
            DeleteReportButton.Title = TranslateHelper.Translate("Delete");


            FinishedCheckBox.Title = TranslateHelper.Translate("Finished");
            TODOCheckBox.Title = TranslateHelper.Translate("TODO");

            RemedicalTable.BackgroundColor = NSColor.Clear;
            RemedicalTable.EnclosingScrollView.DrawsBackground = false;
            RemedicalTable.EnclosingScrollView.ContentView.DrawsBackground = false;

            ReportInfoTable.BackgroundColor = NSColor.Clear;
            ReportInfoTable.EnclosingScrollView.DrawsBackground = false;

            RemedicalTab.WantsLayer = true;
            RemedicalTab.Layer.BackgroundColor = NSColor.White.CGColor;
            foreach (NSTabViewItem item in RemedicalTab.Items)
            {
                item.View.WantsLayer = true;
                item.View.Layer.BackgroundColor = NSColor.White.CGColor;
                // Each tab's identifier string is used as its translation key.
                item.Label = TranslateHelper.Translate(item.Identifier.ToString());
            }

            //没有安装存图软件的用户隐藏当前成像
            if (RemedicalTab.Count > 2)
            {
                // Only the item at index 1 is removed, so a three-tab layout keeps its first and
                // third tabs.
                RemedicalTab.Remove(RemedicalTab.Items[1]);
            }

        }

        /// <summary>
        /// Wires scrolling, column titles, managers and event handlers, then runs the first
        /// refresh. Steps depend on each other: the cache is cleared before the snapshot, and
        /// Reports must exist before OnExamRecordRefresh clears it.
        /// </summary>
        void InitRemedicalData()
        {
            ScrollToEnd += OnScrollToEnd;
            //监听存图tableview滑动事件
            NSNotificationCenter.DefaultCenter.AddObserver(this, new ObjCRuntime.Selector("boundsDidChangeNotification:"),
            NSView.BoundsChangedNotification, RemedicalTable.EnclosingScrollView.ContentView);

            //存图列表界面tablecell的语言
            foreach (NSTableColumn item in RemedicalTable.TableColumns())
            {
                // Column identifiers double as translation keys for their titles.
                item.Title = TranslateHelper.Translate(item.Identifier);
            }

            _reportManager = AppManager.Instance.GetManager<INewReportManager>();
            _reportManager.LoadDataBeforeShowMainPage();

            _examRecordManager = AppManager.Instance.GetManager<IExamRecordManager>();
            _examDataManager = AppManager.Instance.GetManager<IExamDataManager>();

            // Cleared before the snapshot so the list starts from the manager's fresh state.
            _examRecordManager.ClearCache();

            _examRecords = _examRecordManager.ExamRecords.ToList();

            _examRecordManager.ExamRecordFinished += ExamRecordManager_ExamRecordFinished;
            _reportManager.ReportInfosCollectionChanged += OnReportInfosCollectionChanged;
            _isSearchingMore = false;
            _searchMoreLock = new object();
            Reports = new List<ReportItemViewModel>();
            OnExamRecordRefresh();

            // Taken after InitRemedicalStyle may have removed index 1, so this is the first
            // remaining tab.
            _remoteImagesTab = RemedicalTab.Items[0];

            //搜索框的回车
            SearchText.EditingEnded += delegate
            {
                // Refreshes only when the text really changed since the last edit end.
                if (SearchText.StringValue != _searchStr)
                {
                    _searchStr = SearchText.StringValue;
                    OnExamRecordRefresh();
                }
            };
            // Passing null makes the window its own first responder, so the search field does not
            // start focused.
            SearchText.Window.MakeFirstResponder(null);
        }


        /// <summary>
        /// The two check boxes act as a pair, with exactly one set after each click. Turning
        /// Finished on removes the first tab, while turning it off restores and selects that tab.
        /// Action buttons are hidden because the refresh drops the selection.
        /// </summary>
        [Action("OnFinishedChecked:")]
        void OnFinishedChecked(NSButton sender)
        {
            if (sender.State == NSCellStateValue.On)
            {
                TODOCheckBox.State = NSCellStateValue.Off;
                // Guarded by count so the removal happens once: 2 tabs become 1, and a second
                // click leaves 1. Reinsertion only happens below 2, so the tab is never added
                // twice.
                if (RemedicalTab.Count > 1)
                {
                    RemedicalTab.Remove(RemedicalTab.Items[0]);
                }
            }
            else
            {
                TODOCheckBox.State = NSCellStateValue.On;
                if (RemedicalTab.Count < 2)
                {
                    RemedicalTab.Insert(_remoteImagesTab, 0);
                    RemedicalTab.Select(_remoteImagesTab);
                }
            }

            CompleteButton.Hidden = true;
            ReportButton.Hidden = true;
            RevertButton.Hidden = true;
            OnExamRecordRefresh();
        }
        [Action("OnTODOChecked:")]
        void OnTODOChecked(NSButton sender)
        {
            if (sender.State == NSCellStateValue.On)
            {
                FinishedCheckBox.State = NSCellStateValue.Off;
                if (RemedicalTab.Count < 2)
                {
                    RemedicalTab.Insert(_remoteImagesTab, 0);
                    RemedicalTab.Select(_remoteImagesTab);
                }
            }
            else
            {
                FinishedCheckBox.State = NSCellStateValue.On;
            }
            CompleteButton.Hidden = true;
            ReportButton.Hidden = true;
            RevertButton.Hidden = true;
            OnExamRecordRefresh();
        }

        [Action("OnSearchButtonClick:")]
        void OnSearchButtonClick(NSButton sender)
        {
            // The refresh reads SearchText directly, so a button search works even when _searchStr
            // already holds the same text.
            OnExamRecordRefresh();
        }

        async void OnExamRecordRefresh()
        {
            _platformManager.MainDispatcher.Invoke(() => { LoadingImage.Hidden = false; });
            _examRecordId = string.Empty;
            var today = DateTime.Today;
            _examRecordManager.ExamRecordFilter.Keyword = SearchText.StringValue;
            _examRecordManager.ExamRecordFilter.StartTime = today.AddYears(-3);
            _examRecordManager.ExamRecordFilter.EndTime = today.AddDays(1);
            _examRecordManager.ExamRecordFilter.ExamRecordState =
            TODOCheckBox.State == NSCellStateValue.On ? RecordFilterType.ToDo : RecordFilterType.Finished;

            try
            {
                await _examRecordManager.GetLatestExamRecordsAsync(true);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"GetLatestExamRecords failed, ex:{e}");
                _platformManager.MainDispatcher.Invoke(() => { LoadingImage.Hidden = true; });
                return;
            }
            // A null or empty manager list both yield a new empty list, so later lookups never see
            // null.
            _examRecords = _examRecordManager.ExamRecords?.Any() ?? false
            ? _examRecordManager.ExamRecords.ToList()
            : new List<ExamRecord>();

            _platformManager.MainDispatcher.Invoke(() =>
            {
                var source = new ExamRecordTableDataSource(_examRecords);
                RemedicalTable.DataSource = source;
                RemedicalTable.Delegate = new ExamRecordTableDelegate(source);

                //清除当前报告界面的数据
                Reports.Clear();
                RefreshReports();
                ClearRemoteExamReports();
                OpenRemoteExamButton.Hidden = true;

                LoadingImage.Hidden = true;
            });
        }

        /// <summary>
        /// Pages in more records using the count already loaded as the offset; for example, with 50
        /// records held it asks from position 50. The whole manager list is then re-snapshotted and
        /// the table rebuilt. The busy flag is reset on both the success and the failure paths.
        /// </summary>
        async void ExecuteSearchMore()
        {
            try
            {
                _platformManager.MainDispatcher.Invoke(() => { LoadingImage.Hidden = false; });
                // A call that finds a fetch running returns here without fetching.
                lock (_searchMoreLock)
                {
                    if (_isSearchingMore)
                        return;
                    _isSearchingMore = true;
                }

                var oldExamRecords = _examRecordManager.ExamRecords.ToList();
                await _examRecordManager.GetMoreExamReocordsAsync(oldExamRecords.Count);
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    _examRecords = _examRecordManager.ExamRecords.ToList();
                    var source = new ExamRecordTableDataSource(_examRecords);
                    RemedicalTable.DataSource = source;
                    RemedicalTable.Delegate = new ExamRecordTableDelegate(source);
                });

                _isSearchingMore = false;

                _platformManager.MainDispatcher.Invoke(() => { LoadingImage.Hidden = true; });
            }
            catch (Exception e)
            {
                _isSearchingMore = false;
                Logger.WriteLineError($"GetMoreExamReocords failed, ex:{e}");
                _platformManager.MainDispatcher.Invoke(() => { LoadingImage.Hidden = true; });
            }
        }

        /// <summary>
        /// Bridges the static scroll event to paging.
        /// </summary>
        void OnScrollToEnd(object sender, EventArgs e)
        {
            ExecuteSearchMore();
        }

        [Action("OnReportInfoTableDoubleClick:")]
        void OnReportInfoTableDoubleClick(NSTableView sender)
        {
            // Double-clicking a report row goes through the open-report handler with a null
            // sender.
            OnOpenReportButtonClick(null);
        }

        [Action("OnRevertButtonClick:")]
        void OnRevertButtonClick(NSButton sender)
        {
            // Recovers the finished record on the server, removes it from the shown finished list,
            // then refetches; failures are logged and shown as a translated alert.
            async void action()
            {
                try
                {
                    if (string.IsNullOrEmpty(_examRecordId))
                    {
                        return;
                    }

                    await _examRecordManager.RecoverFinishedRecordAsync(_examRecordId);

                    RemoveRecordById(_examRecordId);

                    OnExamRecordRefresh();
                }
                catch (Exception e)
                {
                    Logger.WriteLineError($"Recover finished exam record failed, ex: {e}");
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        MacHelper.AlertWithTranslate("RecoverFinishedExamRecordFailed");
                    });
                }
            }

            action();
        }

        /// <summary>
        /// Does nothing when the id is not cached. Otherwise it hides the action buttons, since the
        /// selected row is going away, removes the record and rebuilds the table from the shortened
        /// list.
        /// </summary>
        void RemoveRecordById(string examRecordId)
        {
            ExamRecord examRecord = _examRecords.FirstOrDefault(r => r.Id == examRecordId);

            if (examRecord != null)
            {
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    CompleteButton.Hidden = true;
                    ReportButton.Hidden = true;
                    RevertButton.Hidden = true;

                    _examRecords.Remove(examRecord);

                    var source = new ExamRecordTableDataSource(_examRecords);
                    RemedicalTable.DataSource = source;
                    RemedicalTable.Delegate = new ExamRecordTableDelegate(source);
                });
            }
        }

        /// <summary>
        /// Disposes each outlet's native wrapper and nulls the property; a second call finds every
        /// outlet null and does nothing.
        /// </summary>
        void ReleaseDesignerOutlets()
        {
            if (this.CompleteButton != null)
            {
                this.CompleteButton.Dispose();
                this.CompleteButton = null;
            }

            if (this.DeleteReportButton != null)
            {
                this.DeleteReportButton.Dispose();
                this.DeleteReportButton = null;
            }

            if (this.FinishedCheckBox != null)
            {
                this.FinishedCheckBox.Dispose();
                this.FinishedCheckBox = null;
            }

            if (this.LeftImage != null)
            {
                this.LeftImage.Dispose();
                this.LeftImage = null;
            }

            if (this.OpenRemoteExamButton != null)
            {
                this.OpenRemoteExamButton.Dispose();
                this.OpenRemoteExamButton = null;
            }

            if (this.OpenReportButton != null)
            {
                this.OpenReportButton.Dispose();
                this.OpenReportButton = null;
            }

            if (this.RemedicalTab != null)
            {
                this.RemedicalTab.Dispose();
                this.RemedicalTab = null;
            }

            if (this.RemedicalTable != null)
            {
                this.RemedicalTable.Dispose();
                this.RemedicalTable = null;
            }

            if (this.RemedicalView != null)
            {
                this.RemedicalView.Dispose();
                this.RemedicalView = null;
            }

            if (this.RemoteExamTable != null)
            {
                this.RemoteExamTable.Dispose();
                this.RemoteExamTable = null;
            }

            if (this.ReportButton != null)
            {
                this.ReportButton.Dispose();
                this.ReportButton = null;
            }

            if (this.ReportInfoTable != null)
            {
                this.ReportInfoTable.Dispose();
                this.ReportInfoTable = null;
            }

            if (this.RevertButton != null)
            {
                this.RevertButton.Dispose();
                this.RevertButton = null;
            }

            if (this.SearchText != null)
            {
                this.SearchText.Dispose();
                this.SearchText = null;
            }

            if (this.TODOCheckBox != null)
            {
                this.TODOCheckBox.Dispose();
                this.TODOCheckBox = null;
            }

            if (LoadingImage != null)
            {
                LoadingImage.Dispose();
                LoadingImage = null;
            }


        }

        #endregion remedical methods
        #region common methods
        void LoadLocalDataBeforeShowMainPage()
        {
            // Managers are fetched directly because the fields are only set later, in InitData.
            AppManager.Instance.GetManager<ILocalDataManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IAccountManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IReportTemplateManager>().LoadDataBeforeShowMainPage();
        }

        void LoadDataAfterShowMainPage()
        {
            // Uses _accountManager, so it can only run after InitData has assigned it.
            _accountManager.LoadDataAfterShowMainPage();
        }

        /// <summary>
        /// Takes the avatar bytes from a SmallAvatar item. A NickName or FullName item only
        /// triggers a re-read of the name from CurrentAccountDetail, not from the item's value.
        /// </summary>
        void OnAccountDetailUpdated(object sender, AccountDetailUpdatedArgs args)
        {
            var item = args.Items.FirstOrDefault(i => i.AccountItemType == AccountItemType.SmallAvatar);
            if (item != null)
            {
                AccountHeadIconSource = item.GetValue<byte[]>();
            }

            var item1 =
                args.Items.FirstOrDefault(i =>
                i.AccountItemType == AccountItemType.NickName ||
                i.AccountItemType == AccountItemType.FullName);
            if (item1 != null)
            {
                if (!string.IsNullOrWhiteSpace(_accountManager.CurrentAccountDetail.FullName))
                {
                    UserName = _accountManager.CurrentAccountDetail.FullName;
                }
                else
                {
                    UserName = _accountManager.CurrentAccountDetail.DisplayName;
                }
            }
        }

        /// <summary>
        /// Turns the feature names in the change into plugin types through _plugins, dropping names
        /// it does not map, and passes both lists, possibly empty, to the plugin container to sync.
        /// </summary>
        void OnFeatureCollectionChanged(object sender,
        CollectionChangedArgs<Feature> collectionChangedArgs)
        {
            var added = collectionChangedArgs.AddedItems;
            var removed = collectionChangedArgs.RemovedItems;

            var addedPluginTypes =
            new List<PluginType>();

            var removedPluginTypes =
            new List<PluginType>();

            foreach (var f in added)
            {
                if (_plugins.ContainsKey(f.Name))
                {
                    addedPluginTypes.Add(_plugins[f.Name]);
                }
            }

            foreach (var f in removed)
            {
                if (_plugins.ContainsKey(f.Name))
                {
                    removedPluginTypes.Add(_plugins[f.Name]);
                }
            }

            ClientPluginContainer.SychronizePlugins(addedPluginTypes, removedPluginTypes);
        }

        void OnConnectionOffLine(object sender, EventArgs eventArgs)
        {
            // While the account relogs, the window title shows a translated notice, but only if
            // the window is visible.
            _platformManager?.MainDispatcher.Invoke(() =>
            {
                if (View.Window.IsVisible)
                {
                    View.Window.Title = TranslateHelper.Translate("AccountRelogining");
                }
            });
        }

        void OnAccountRelogin(object sender, EventArgs e)
        {
            // Clears the relogin notice from the title once relogin completes.
            _platformManager?.MainDispatcher.Invoke(() =>
            {
                if (View.Window.IsVisible)
                {
                    View.Window.Title = string.Empty;
                }
            });
        }

        /// <summary>
        /// Shows or hides the Remedical view's window as that plugin is added or removed. Removals
        /// are handled first, so a plugin in both lists ends visible.
        /// </summary>
        void OnPluginCollectionChanged(object sender, CollectionChangedArgs<IClientPlugin> e)
        {
            if (e.RemovedItems != null)
            {
                foreach (var plugin in e.RemovedItems)
                {
                    if (plugin.Type == PluginType.Remedical)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            RemedicalView.Window.IsVisible = false;
                        });
                    }
                }
            }

            if (e.AddedItems != null)
            {
                foreach (var plugin in e.AddedItems)
                {
                    if (plugin.Type == PluginType.Remedical)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            RemedicalView.Window.IsVisible = true;
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Only a failed manual check gives a visible warning here. A failed automatic check
        /// returns quietly, and the downloading, latest-version and new-version cases are passed to
        /// the main dispatcher.
        /// </summary>
        void OnUpgradePackageFound(object sender, NewVersionFoundEventArgs e)
        {
            try
            {
                var status = e.VersionCheckStatus;
                if (status == VersionCheckStatus.CheckVersionFailed)
                {
                    if (e.IsManualCheck)
                    {
                        MacHelper.WarningWithTranslate("CheckVersionFailed");
                    }
                    else
                    {
                        return;
                    }
                }
                else if (e.IsManualCheck &&
                status == VersionCheckStatus.IsDownloading)
                {
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        return;
                    });
                }
                else if ((status == VersionCheckStatus.CurrentIsLatestVersion && e.IsManualCheck)
                || status == VersionCheckStatus.FoundNewVersion
                || status == VersionCheckStatus.NewVersionDownloaded)
                {
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        return;
                    });
                }

            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"PopupNewVersionDownloaded exception:{ex}");
            }
        }


        /// <summary>
        /// event for connection replaced
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="eventArgs"></param>
        void OnConnectionReplaced(object sender, EventArgs eventArgs)
        {
            // The warning is shown on the main dispatcher, and only after that call returns is the
            // shutdown queued.
            _platformManager.MainDispatcher.Invoke(() =>
            {
                MacHelper.WarningWithTranslate("AccountConnectionReplaced");
            });

            //延迟关闭,避免弹出的简体中文提示关闭
            _platformManager.MainDispatcher.BeginInvoke(ShutdownApp);
        }

        /// <summary>
        /// Follows the same warn-then-terminate sequence as OnConnectionReplaced.
        /// </summary>
        void OnAccountPasswordChanged(object sender, string s)
        {
            IPlatformManager platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            IUIManager uiManager = AppManager.Instance.GetManager<IUIManager>();

            platformManager.MainDispatcher.Invoke(() =>
            {

                MacHelper.WarningWithTranslate("AccountPassowrdChanged");
            });

            //延迟关闭,避免弹出的简体中文提示关闭
            _platformManager.MainDispatcher.BeginInvoke(ShutdownApp);
        }

        void OnLogoff(object sender, LogOffArgs logOffArgs)
        {
            // Closes the window if the view and window still exist.
            View?.Window?.Close();
        }

        void ShutdownApp()
        {
            // Ends the whole application, with this controller as the sender.
            NSApplication.SharedApplication.Terminate(this);
        }
        #endregion common methods
    }
}
