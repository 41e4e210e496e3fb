/*
 * View model for one remote terminal in an after-sales terminal list. It copies terminal details
 * into bindable properties and runs connect, disconnect, patch push and log download through one
 * current RmTask kept in _task. Commands either open a picker page or start a task. Each started
 * task's StateChanged is routed to OnStateChanged, which marshals updates of Percent,
 * TaskDetailType and command visibility onto the main dispatcher. Working and _canceling block new
 * work while a task or cancel is running, and Working changes are mirrored into the
 * remote-management manager's work list. Manager disconnect events and calls to Update reset the
 * view when the terminal drops.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Task;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;
using Path = System.IO.Path;
using TaskStatus = Alsaren.miviVel.Protocol.Infrastructures.TaskStatus;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    public class ServiceTerminalViewModel : Alsaren.IUS.Common.Client.ViewModels.ViewModel
    {
        /// <summary>
        /// ConnectMsg cycles through these three keys; ConnectMessage is the idle value, and the
        /// IsConnected setter and ChangeConnectCommandState both read it to tell idle, connecting
        /// and disconnecting apart.
        /// </summary>
        private const string ConnectMessage = "TerminalRemoteConnect";
        private const string ConnectingMessage = "ConnectingMessage";
        private const string DisConnectingMessage = "DisConnectingMessage";
        /// <summary>
        /// Progress is a fraction from 0 to 1, so this marks completion; a Percent of 1.0 displays
        /// as "100%".
        /// </summary>
        private const double FinishProcess = 1.0;
        private readonly IPlatformManager _platformManager;
        private readonly IRemoteManagementManager _remoteManagementManager;
        private readonly IUIManager _uiManager;
        /// <summary>
        /// The one task this terminal is running; each place that replaces it first detaches
        /// OnStateChanged from the old one.
        /// </summary>
        private RmTask _task;
        private readonly string _downloadFolder;
        private bool _isOnline;
        private bool _selected;
        /// <summary>
        /// Set only at the end of OnCancel and cleared when a push or log task is started;
        /// HandleAbnormalStatus and Reconnect read it to leave a user-cancelled task alone.
        /// </summary>
        private bool _isTaskCancelled;
        private string _displayName;
        private string _model;
        private string _appVersion;
        private string _osVersion;
        private double _percent;
        private string _percentMsg;
        private bool _working;
        private bool _showProcess;
        private bool _isConnected;
        private string _connectMsg;
        private DetailType _taskDetailType;
        private string _taskDetailMessage;
        private string _patchName;
        /// <summary>
        /// True for the whole OnCancel sequence, including its fixed wait; Connect, Disconnect and
        /// every task command refuse to start while it is set.
        /// </summary>
        private bool _canceling;
        private string _serialNumber;

        public string TaskDetailMessage
        {
            get
            {
                return _taskDetailMessage;
            }

            set
            {
                if (_taskDetailMessage != value)
                {
                    _taskDetailMessage = value;
                    OnPropertyChanged(() => TaskDetailMessage);
                }
            }
        }

        public TerminalDetail Terminal { get; private set; }

        public DetailType TaskDetailType
        {
            get
            {
                return _taskDetailType;
            }

            set
            {
                if (_taskDetailType != value)
                {
                    _taskDetailType = value;
                    OnPropertyChanged(() => TaskDetailType);
                    OnTaskDetailTypeChanged();
                }
            }
        }

        public string ConnectMsg
        {
            get
            {
                return _connectMsg;
            }

            set
            {
                if (_connectMsg != value)
                {
                    _connectMsg = value;
                    OnPropertyChanged(() => ConnectMsg);
                }
            }
        }

        /// <summary>
        /// A write does not store the value: it runs ConnectCommand and raises the change, and the
        /// real state is set later by UpdateIsConnectedState once the task reports. Writes while
        /// ConnectMsg shows connecting or disconnecting are ignored.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return _isConnected;
            }

            set
            {
                if (ConnectMsg != ConnectMessage)
                {
                    return;
                }

                if (_isConnected != value)
                {
                    ConnectCommand.Execute(null);
                    OnPropertyChanged(() => IsConnected);
                }
            }
        }

        public bool IsOnline
        {
            get { return _isOnline; }
            set
            {
                if (_isOnline != value)
                {
                    _isOnline = value;
                    OnPropertyChanged(() => IsOnline);
                }
            }
        }

        public bool Selected
        {
            get
            {
                return _selected;
            }

            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    OnPropertyChanged(() => Selected);
                }
            }
        }

        public string DisplayName
        {
            get
            {
                return _displayName;
            }

            set
            {
                if (_displayName != value)
                {
                    _displayName = value;
                    OnPropertyChanged(() => DisplayName);
                }
            }
        }

        public string Model
        {
            get
            {
                return _model;
            }

            set
            {
                if (_model != value)
                {
                    _model = value;
                    OnPropertyChanged(() => Model);
                }
            }
        }

        public string AppVersion
        {
            get
            {
                return _appVersion;
            }

            set
            {
                if (_appVersion != value)
                {
                    _appVersion = value;
                    OnPropertyChanged(() => AppVersion);
                }
            }
        }

        public string OsVersion
        {
            get
            {
                return _osVersion;
            }

            set
            {
                if (_osVersion != value)
                {
                    _osVersion = value;
                    OnPropertyChanged(() => OsVersion);
                }
            }
        }

        /// <summary>
        /// double.Equals is used so a repeated value, NaN included, raises no notification; each
        /// real change also refreshes PercentMsg and command visibility through OnPercentChanged.
        /// </summary>
        public double Percent
        {
            get
            {
                return _percent;
            }

            set
            {
                if (!_percent.Equals(value))
                {
                    _percent = value;
                    OnPropertyChanged(() => Percent);
                    OnPercentChanged();
                }
            }
        }

        /// <summary>
        /// Raises no PropertyChanged; its only side effect is adding the terminal to, or removing
        /// it from, the manager's work list through OnWorkingChanged.
        /// </summary>
        public bool Working
        {
            get
            {
                return _working;
            }

            set
            {
                if (_working != value)
                {
                    _working = value;
                    OnWorkingChanged();
                }
            }
        }

        public string PercentMsg
        {
            get
            {
                return _percentMsg;
            }

            set
            {
                if (_percentMsg != value)
                {
                    _percentMsg = value;
                    OnPropertyChanged(() => PercentMsg);
                }
            }
        }

        public bool ShowProcess
        {
            get
            {
                return _showProcess;
            }

            set
            {
                if (_showProcess != value)
                {
                    _showProcess = value;
                    OnPropertyChanged(() => ShowProcess);
                }
            }
        }

        public string SerialNumber
        {
            get { return _serialNumber; }
            set
            {
                if (_serialNumber != value)
                {
                    _serialNumber = value;
                    OnPropertyChanged(() => SerialNumber);
                }
            }
        }

        public ButtonCommand PushPatchCommand { get; }

        public ButtonCommand RemoteControlCommand { get; }

        public ButtonCommand GetLogCommand { get; }

        public ButtonCommand OpenFolderCommand { get; }

        public ButtonCommand CancelCommand { get; }

        public ButtonCommand ConnectCommand { get; }

        /// <summary>
        /// Commands are created before Update runs because UpdateConnectMessage and
        /// UpdateProcessMessage read and change them. The TerminalDisconnect subscription keeps
        /// this instance reachable from the manager until DoDispose removes it.
        /// </summary>
        public ServiceTerminalViewModel(TerminalDetail terminal, string downloadFolder)
        {
            _remoteManagementManager = AppManager.Instance.GetManager<IRemoteManagementManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();

            PushPatchCommand = new ButtonCommand(OnPushPatch, "PushPatch");
            RemoteControlCommand = new ButtonCommand(OnRemoteControl, "RemoteControl");
            GetLogCommand = new ButtonCommand(OnGetLog, "GetRemoteLog");
            // Open folder and Cancel start hidden; OnPercentChanged, Reconnect and the task start
            // handlers show them when a task makes them useful.
            OpenFolderCommand = new ButtonCommand(OnOpenFolder, "ReadLog") { IsVisible = false };
            CancelCommand = new ButtonCommand(OnCancel, "Cancel") { IsVisible = false };
            ConnectCommand = new ButtonCommand(OnConnect, "Connect");
            ConnectMsg = ConnectMessage;

            _downloadFolder = downloadFolder;
            _remoteManagementManager.TerminalDisconnect += OnTerminalDisconnect;
            Update(terminal);
        }

        /// <summary>
        /// Bulk entry point for pushing a patch: busy terminals are skipped silently rather than
        /// with a hint, and the same handler as the picker is reused with this as sender.
        /// </summary>
        public void PushSelectedPatch(PatchInfo info)
        {
            if (Working || _canceling)
            {
                return;
            }

            _isTaskCancelled = false;
            OnSelectedPatch(this, info);
        }

        /// <summary>
        /// Exceptions from Connect are caught and logged here because an async void method has no
        /// task to carry them back to the caller.
        /// </summary>
        public async void BulkConnect()
        {
            try
            {
                await Connect();
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Connect terminal error:{e}");
            }
        }

        public async void BulkDisconnect()
        {
            await Disconnect();
        }

        /// <summary>
        /// Restores the view after the link comes back. A connect task is simply resumed and marked
        /// connected. For any other task, a finished one shows Open folder and the success detail,
        /// while an unfinished one that the user did not cancel is re-subscribed and resumed and
        /// shows the error detail with Cancel visible. Example: a GetLog task still Progressing and
        /// not cancelled gets its handler reattached, resumes, and shows GetLogError with the
        /// progress panel.
        /// </summary>
        public void Reconnect()
        {
            if (_task is ConnectTask)
            {
                _task.TaskReconnect();

                _platformManager.MainDispatcher.Invoke(() =>
                {
                    ConnectMsg = ConnectMessage;
                    ConnectCommand.Description = "Disconnect";
                    UpdateIsConnectedState(true);
                });
            }
            else
            {
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    ConnectMsg = ConnectMessage;
                    ConnectCommand.Description = "Disconnect";
                    // This branch reads _task.TaskStatus, so it expects a current task to be set.
                    bool isFinished = _task.TaskStatus.TaskStatus == TaskStatus.Finished;

                    // A cancelled task is not resumed or reported unless it had already finished;
                    // the connected state is restored in every case.
                    if (!_isTaskCancelled || isFinished)
                    {
                        if (!isFinished)
                        {
                            // Subscribing here lets progress from the resumed task reach
                            // OnStateChanged again.
                            _task.StateChanged += OnStateChanged;
                            _task.TaskReconnect();
                        }
                        else
                        {
                            OpenFolderCommand.IsVisible = true;
                        }

                        if (_task.TaskType == TaskType.PushPatch)
                        {
                            TaskDetailType = isFinished ? DetailType.PushPatchSuccess : DetailType.PushPatchError;
                        }

                        if (_task.TaskType == TaskType.GetLog)
                        {
                            TaskDetailType = isFinished
                                ? DetailType.GetLogSuccess
                                : DetailType.GetLogError;
                        }

                        CancelCommand.IsVisible = !isFinished;
                        ShowProcess = true;
                    }

                    UpdateIsConnectedState(true);
                });
            }
        }

        /// <summary>
        /// Removes the manager subscription made in the constructor so the manager no longer calls
        /// into this instance.
        /// </summary>
        protected override void DoDispose()
        {
            if (_remoteManagementManager != null)
            {
                _remoteManagementManager.TerminalDisconnect -= OnTerminalDisconnect;
            }

            base.DoDispose();
        }

        /// <summary>
        /// Terminal info is copied first because the two steps after it branch on the IsOnline
        /// value it sets.
        /// </summary>
        public void Update(TerminalDetail terminal)
        {
            UpdateTerminalInfo(terminal);
            UpdateConnectMessage();
            UpdateProcessMessage();
        }

        /// <summary>
        /// Offline clears all task UI. Online, one-off denial, timeout and disconnect details go
        /// back to Free, while push or log cancel and error details go through
        /// RefreshCancelCommand, which either cancels the still-running task or clears the panel.
        /// </summary>
        private void UpdateProcessMessage()
        {
            if (!IsOnline)
            {
                CancelCommand.IsVisible = false;
                Working = false;
                TaskDetailType = DetailType.Free;
                ShowProcess = false;
                OpenFolderCommand.IsVisible = false;
                return;
            }

            switch (TaskDetailType)
            {
                case DetailType.ConnectedDeny:
                case DetailType.PushPatchDeny:
                case DetailType.GetLogDeny:
                case DetailType.TimeOut:
                case DetailType.TerminalBusy:
                case DetailType.VersionError:
                case DetailType.ForceDisconnect:
                case DetailType.AbnormalDisconnect:
                case DetailType.AutoDisconnect:
                    TaskDetailType = DetailType.Free;
                    break;
                case DetailType.PushPatchCancel:
                case DetailType.PushPatchError:
                case DetailType.GetLogCancel:
                case DetailType.GetLogError:
                    RefreshCancelCommand();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// A visible Cancel button means the task is still treated as running, so OnCancel is
        /// invoked; it is async void and only reaches Free after its own wait.
        /// </summary>
        private void RefreshCancelCommand()
        {
            if (CancelCommand.IsVisible)
            {
                // cancel every pushpatch or get file task
                CancelCommand.Execute(this);
            }
            else
            {
                TaskDetailType = DetailType.Free;
                ShowProcess = false;
            }
        }

        /// <summary>
        /// Only the offline case is handled; an online terminal keeps whatever connect state it
        /// already had.
        /// </summary>
        private void UpdateConnectMessage()
        {
            if (!IsOnline)
            {
                ConnectMsg = ConnectMessage;
                ConnectCommand.Description = "Connect";
                UpdateIsConnectedState(false);
                Selected = false;
            }
        }

        /// <summary>
        /// Both DisplayName and SerialNumber fall back to Name when their own field is empty; for
        /// example, an empty Description with Name "T1" gives DisplayName "T1".
        /// </summary>
        private void UpdateTerminalInfo(TerminalDetail terminal)
        {
            Terminal = terminal;
            IsOnline = Terminal.Status == TerminalStatus.OnLine;
            DisplayName = string.IsNullOrEmpty(Terminal.Description) ? Terminal.Name : Terminal.Description;
            Model = Terminal.Model;
            AppVersion = Terminal.AppVersion;
            OsVersion = Terminal.OsVersion;
            SerialNumber = string.IsNullOrEmpty(terminal.SerialNumber) ? Terminal.Name : terminal.SerialNumber;
        }

        /// <summary>
        /// Does nothing while a task or cancel is running. Setting ConnectingMessage turns the next
        /// Connect press into a cancel, and the outcome arrives through OnStateChanged: Finished
        /// marks the terminal connected, while Canceled or Failed restores the Connect label.
        /// </summary>
        private async Task Connect()
        {
            if (Working || _canceling)
            {
                return;
            }

            if (_task != null)
            {
                _task.StateChanged -= OnStateChanged;
            }

            _task = new ConnectTask(Terminal);
            _task.StateChanged += OnStateChanged;
            ConnectCommand.Description = "CancelConnect";
            ConnectMsg = ConnectingMessage;
            await _task.Excute();
        }

        /// <summary>
        /// Unlike Connect, a busy terminal gets a translated hint naming DisplayName. The
        /// disconnect task is not subscribed to OnStateChanged, so the view is reset right after
        /// the await whatever the task reports, and the manager is told the terminal is no longer
        /// connected.
        /// </summary>
        private async Task Disconnect()
        {
            if (_canceling)
            {
                string message = string.Format(TranslateHelper.Translate("CancelTask"), DisplayName);
                _uiManager.ShowHintMessage(message);
                return;
            }

            if (Working)
            {
                string message = string.Format(TranslateHelper.Translate("TerminalInWork"), DisplayName);
                _uiManager.ShowHintMessage(message);
                return;
            }

            if (_task != null)
            {
                _task.StateChanged -= OnStateChanged;
            }

            _task = new DisconnectTask(Terminal);
            ConnectMsg = DisConnectingMessage;
            await _task.Excute();
            ChangeToDisconnectStatus();
            TaskDetailType = DetailType.Free;
        }

        /// <summary>
        /// The manager raises this for every terminal, so only events carrying this terminal's id
        /// act. The current task is cancelled and dropped before the view changes, and clearing
        /// Working removes the terminal from the work list.
        /// </summary>
        private async void OnTerminalDisconnect(object sender, DisconnectArgs args)
        {
            if (args.TerminalId == Terminal.Id)
            {
                if (_task != null)
                {
                    await _task.Cancel();
                    _task.StateChanged -= OnStateChanged;
                    _task = null;
                    Working = false;
                }

                // UI changes are marshalled to the main dispatcher because this handler can run
                // after awaiting the task cancel.
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    ChangeToDisconnectStatus();
                    ChangeDisconnectMessage(args.Type);
                });
            }
        }

        /// <summary>
        /// Maps the disconnect reason to a detail shown to the user; any other type becomes Free,
        /// which shows an empty message.
        /// </summary>
        private void ChangeDisconnectMessage(DisconnectType type)
        {
            switch (type)
            {
                case DisconnectType.Force:
                    TaskDetailType = DetailType.ForceDisconnect;
                    break;
                case DisconnectType.Auto:
                    TaskDetailType = DetailType.AutoDisconnect;
                    break;
                case DisconnectType.Abnormal:
                    TaskDetailType = DetailType.AbnormalDisconnect;
                    break;
                default:
                    TaskDetailType = DetailType.Free;
                    break;
            }
        }

        /// <summary>
        /// Besides resetting buttons and the progress panel, this reports the terminal as
        /// disconnected to the manager.
        /// </summary>
        private void ChangeToDisconnectStatus()
        {
            UpdateIsConnectedState(false);
            ShowProcess = false;
            ConnectMsg = ConnectMessage;
            ConnectCommand.Description = "Connect";
            CancelCommand.IsVisible = false;
            ShowProcess = false;
            if (OpenFolderCommand.IsVisible)
            {
                OpenFolderCommand.IsVisible = false;
            }

            _remoteManagementManager.UpdateConnectTerminal(Terminal.Id, false);
        }

        /// <summary>
        /// Writes the field directly because the IsConnected setter would run ConnectCommand again
        /// instead of storing the value.
        /// </summary>
        private void UpdateIsConnectedState(bool isConnected)
        {
            _isConnected = isConnected;
            OnPropertyChanged(() => IsConnected);
        }

        /// <summary>
        /// Toggles the connection: when not connected it connects or cancels a connect in flight,
        /// and when connected it disconnects. Errors are logged because this is async void.
        /// </summary>
        private async void OnConnect(object obj)
        {
            try
            {
                if (!IsConnected)
                {
                    await ChangeConnectCommandState();
                }
                else
                {
                    await Disconnect();
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Connect terminal error:{e}");
            }
        }

        /// <summary>
        /// ConnectingMessage is set only by Connect and replaced when the connect ends or is
        /// cancelled, so it identifies a connect that is in flight.
        /// </summary>
        private async Task ChangeConnectCommandState()
        {
            if (ConnectMsg == ConnectingMessage)
            {
                CancelConnect();
            }
            else
            {
                await Connect();
            }
        }

        /// <summary>
        /// Unsubscribes, cancels and forgets the connect task.
        /// </summary>
        private void CancelConnect()
        {
            // The handler is removed before Cancel so the Canceled state it produces never reaches
            // OnStateChanged; the cancel is not awaited and the buttons reset at once.
            _task.StateChanged -= OnStateChanged;
            _task.Cancel();
            ConnectCommand.Description = "Connect";
            ConnectMsg = ConnectMessage;
            _task = null;
        }

        /// <summary>
        /// Does nothing without a current task. Otherwise it marks the terminal as canceling, stops
        /// response-time checks, hides Cancel, awaits the task cancel, shows Canceling for a fixed
        /// three seconds, and then clears the whole task view. The wait sleeps on a pool thread
        /// through Task.Run, so the UI thread stays free while it lasts.
        /// </summary>
        private async void OnCancel(object obj)
        {
            if (_task != null)
            {
                _canceling = true;
                _task.StopCheckResponseTime();
                CancelCommand.IsVisible = false;
                await _task.Cancel();
                TaskDetailType = DetailType.Canceling;
                await Task.Run(() =>
                {
                    Thread.Sleep(3000);
                });

                Working = false;
                _canceling = false;
                // Set only after the wait, so from now on HandleAbnormalStatus no longer
                // overwrites the progress or detail for this task.
                _isTaskCancelled = true;
                TaskDetailType = DetailType.Free;
                ShowProcess = false;
                OpenFolderCommand.IsVisible = false;
            }
        }

        /// <summary>
        /// Logs are looked for in a "Name(Description)" subfolder when both parts are non-empty,
        /// otherwise in the root download folder; for example Name "T1" and Description "Lab" give
        /// the folder T1(Lab). The path is handed to Process.Start only if the directory exists.
        /// </summary>
        private void OnOpenFolder(object obj)
        {
            string targetPath = _downloadFolder;

            if (!string.IsNullOrEmpty(Terminal.Name) && !string.IsNullOrEmpty(Terminal.Description))
            {
                targetPath = Path.Combine(_downloadFolder, $"{Terminal.Name}({Terminal.Description})");
            }

            if (System.IO.Directory.Exists(targetPath))
            {
                System.Diagnostics.Process.Start(targetPath);
            }
        }

        /// <summary>
        /// The cancelled flag is cleared even if a busy check below then refuses. The log task
        /// itself starts only when the date-range page raises DateRangeSelected.
        /// </summary>
        private async void OnGetLog(object obj)
        {
            _isTaskCancelled = false;

            if (_canceling)
            {
                string message = string.Format(TranslateHelper.Translate("CancelTask"), DisplayName);
                _uiManager.ShowHintMessage(message);
                return;
            }

            if (Working)
            {
                string message = string.Format(TranslateHelper.Translate("TerminalInWork"), DisplayName);
                _uiManager.ShowHintMessage(message);
                return;
            }

            var vm = new SelectDateRangePageViewModel();
            vm.DateRangeSelected += OnDateRangeSelected;
            await _uiManager.ShowPageAsync<ISelectDateRangePageViewModel>(vm);
        }

        /// <summary>
        /// Resets the progress panel, replaces any previous task, and starts a GetFileTask for the
        /// chosen range; PropareLogFile is shown until the task's first state arrives.
        /// </summary>
        private async void OnDateRangeSelected(object sender, SelectDateArgs e)
        {
            SetTaskInitState();

            if (_task != null)
            {
                _task.StateChanged -= OnStateChanged;
            }

            // Setting Working already registers the terminal as working through OnWorkingChanged,
            // and AddOrUpdateWorkTerminal below is called again before execution starts.
            Working = true;
            CancelCommand.IsVisible = true;
            _task = new GetFileTask(Terminal, e.From, e.To, _downloadFolder);
            _task.StateChanged += OnStateChanged;
            TaskDetailType = DetailType.PropareLogFile;
            _remoteManagementManager.AddOrUpdateWorkTerminal(Terminal);
            await _task.Excute();
        }

        /// <summary>
        /// PercentMsg is set explicitly because assigning a Percent that is already 0 raises no
        /// change, so OnPercentChanged would not reset the text.
        /// </summary>
        private void SetTaskInitState()
        {
            ShowProcess = true;
            Percent = 0;
            PercentMsg = "0%";
            TaskDetailType = DetailType.Free;
        }

        /// <summary>
        /// Opening remote control is refused with a hint while busy or when this terminal already
        /// has the remote page open, and silently when the live manager is already playing this
        /// terminal.
        /// </summary>
        private async void OnRemoteControl(object obj)
        {
            if (_canceling)
            {
                string message = string.Format(TranslateHelper.Translate("CancelTask"), DisplayName);
                _uiManager.ShowHintMessage(message);
                return;
            }

            if (Working)
            {
                string message = string.Format(TranslateHelper.Translate("TerminalInWork"), DisplayName);
                _uiManager.ShowHintMessage(message);
                return;
            }

            if (_remoteManagementManager.RemoteControlTerminalId == Terminal.Id)
            {
                _uiManager.ShowHintMessage("AlreadyOpenRomotePage");
                return;
            }

            var liveManager = AppManager.Instance.GetManager<ILiveUSManager>();

            if (liveManager.PlayingTerminalId == Terminal.Id)
            {
                return;
            }

            var remoteService = new RemoteServiceLiveViewModel(Terminal);
            await _uiManager.ShowPageAsync<IRemoteServiceLiveViewModel>(remoteService);
        }

        /// <summary>
        /// Follows the same busy checks as OnGetLog; the picker's SelectedPatch event leads into
        /// OnSelectedPatch, the handler PushSelectedPatch also uses.
        /// </summary>
        private async void OnPushPatch(object obj)
        {
            _isTaskCancelled = false;

            if (_canceling)
            {
                string message = string.Format(TranslateHelper.Translate("CancelTask"), DisplayName);
                _uiManager.ShowHintMessage(message);
                return;
            }

            if (Working)
            {
                string message = string.Format(TranslateHelper.Translate("TerminalInWork"), DisplayName);
                _uiManager.ShowHintMessage(message);
                return;
            }

            var vm = new SelectPatchPageViewModel(new List<TerminalDetail> { this.Terminal });
            vm.SelectedPatch += OnSelectedPatch;
            await _uiManager.ShowPageAsync<ISelectPatchPageViewModel>(vm);
        }

        /// <summary>
        /// Failures while creating or starting the push are logged, and Working is cleared so the
        /// terminal leaves the work list. _patchName is kept for the detail messages built in
        /// OnTaskDetailTypeChanged.
        /// </summary>
        private async void OnSelectedPatch(object sender, PatchInfo info)
        {
            SetTaskInitState();

            try
            {
                Working = true;
                CancelCommand.IsVisible = true;

                if (_task != null)
                {
                    _task.StateChanged -= OnStateChanged;
                }

                _patchName = info.PatchName;
                _task = new PushPatchTask(Terminal, info);
                _task.StateChanged += OnStateChanged;
                TaskDetailType = DetailType.DownLoadPacth;
                _remoteManagementManager.AddOrUpdateWorkTerminal(Terminal);
                await _task.Excute();
            }
            catch (Exception e)
            {
                Working = false;
                Logger.WriteLineError($"Push patch error:{e}");
            }
        }

        /// <summary>
        /// The enum name is used as the translation key. Patch download, extract and success
        /// details get the patch name appended, for example the translated DownLoadPacth text
        /// followed by " patchA". Neutral states show an empty message.
        /// </summary>
        private void OnTaskDetailTypeChanged()
        {
            switch (TaskDetailType)
            {
                case DetailType.Success:
                case DetailType.Connected:
                case DetailType.Disconnected:
                case DetailType.Free:
                    TaskDetailMessage = string.Empty;
                    break;
                case DetailType.DownLoadPacth:
                case DetailType.ExtractPatchFile:
                case DetailType.PushPatchSuccess:
                    TaskDetailMessage = $"{TranslateHelper.Translate(TaskDetailType.ToString())} {_patchName}";
                    break;
                default:
                    TaskDetailMessage = TranslateHelper.Translate(TaskDetailType.ToString());
                    break;
            }
        }

        /// <summary>
        /// Events from a task whose type differs from the current task's type are dropped. Each
        /// handler acts only on its own status, so at most one of the three does anything for a
        /// given event, and each marshals its UI changes through MainDispatcher.Invoke.
        /// </summary>
        private void OnStateChanged(object sender, EventArgs e)
        {
            var task = (RmTask)sender;

            if (task.TaskType != _task.TaskType)
            {
                return;
            }

            var state = task.TaskStatus;
            HandleAbnormalStatus(state);
            HandleProgressStatus(state, task);
            HandleFinishStatus(state, task);
        }

        /// <summary>
        /// On Finished, a connect marks the terminal connected and tells the manager; a push ends
        /// Working; a log download ends Working only once Percent reaches 1, so a finish reported
        /// at 0.98 keeps the terminal working. The task's detail is then shown and response-time
        /// checks stop.
        /// </summary>
        private void HandleFinishStatus(TaskStatusInfo state, RmTask task)
        {
            if (state.TaskStatus == TaskStatus.Finished)
            {
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    if (_task is ConnectTask)
                    {
                        UpdateIsConnectedState(true);
                        ConnectMsg = ConnectMessage;
                        ConnectCommand.Description = "Disconnect";
                        _remoteManagementManager.UpdateConnectTerminal(Terminal.Id, true);
                    }

                    if (_task is PushPatchTask)
                    {
                        Percent = task.ProgressPercent;
                        Working = false;
                    }

                    if (_task is GetFileTask)
                    {
                        Percent = task.ProgressPercent;

                        if (Percent >= FinishProcess)
                        {
                            Working = false;
                        }
                    }

                    TaskDetailType = state.DetailType;
                    _task.StopCheckResponseTime();
                });
            }
        }

        /// <summary>
        /// Progress updates Percent and the detail on the dispatcher, and Working is reasserted so
        /// the terminal stays in the work list.
        /// </summary>
        private void HandleProgressStatus(TaskStatusInfo state, RmTask task)
        {
            if (state.TaskStatus == TaskStatus.Progressing)
            {
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    Percent = task.ProgressPercent;
                    TaskDetailType = state.DetailType;
                });
                Working = true;
            }
        }

        /// <summary>
        /// On Canceled or Failed, progress is reset to 0 and the task's reason shown unless the
        /// user cancelled it; in every case Cancel is hidden, Working is cleared and response
        /// checks stop. A failed or cancelled connect also restores the idle Connect label.
        /// </summary>
        private void HandleAbnormalStatus(TaskStatusInfo state)
        {
            if (state.TaskStatus == TaskStatus.Canceled || state.TaskStatus == TaskStatus.Failed)
            {
                _platformManager.MainDispatcher.Invoke(() =>
                {
                    if (!_isTaskCancelled)
                    {
                        Percent = 0;
                        TaskDetailType = state.DetailType;
                    }

                    if (CancelCommand.IsVisible)
                    {
                        CancelCommand.IsVisible = false;
                    }
                });
                Working = false;
                _task.StopCheckResponseTime();

                if (_task is ConnectTask)
                {
                    _platformManager.MainDispatcher.Invoke(() =>
                    {
                        ConnectMsg = ConnectMessage;
                        ConnectCommand.Description = "Connect";
                    });
                }
            }
        }

        /// <summary>
        /// Keeps the manager's work list in step with Working: true adds or updates the terminal,
        /// false deletes it.
        /// </summary>
        private void OnWorkingChanged()
        {
            if (_working)
            {
                _remoteManagementManager.AddOrUpdateWorkTerminal(Terminal);
            }
            else
            {
                _remoteManagementManager.DeleteWorkTerminal(Terminal);
            }
        }

        /// <summary>
        /// Open folder is hidden on every change and shown again only at completion of a log
        /// download, and Cancel is hidden at completion. The text keeps one decimal, so 0.4567
        /// becomes "45.7%".
        /// </summary>
        private void OnPercentChanged()
        {
            OpenFolderCommand.IsVisible = false;
            if (Percent >= FinishProcess)
            {
                if (_task is GetFileTask)
                {
                    OpenFolderCommand.IsVisible = true;
                }

                CancelCommand.IsVisible = false;
            }

            PercentMsg = $"{Math.Round(100 * Percent, 1)}%";
        }
    }
}
