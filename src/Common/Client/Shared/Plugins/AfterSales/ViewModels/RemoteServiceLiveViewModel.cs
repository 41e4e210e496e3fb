/*
 * Runs a live remote-service session with one terminal. The constructor registers the terminal as
 * the remote-control target, starts its video stream and requests the terminal's API tree. Both
 * API runs raised through the shared ExApiTaskHelper and refreshes create an ExecuteApiTask, gated
 * by a _working flag that is set before each run and cleared on any task state change or
 * exception. When a task reports Finished, its result replaces the tree, visibility is recomputed
 * and the earlier selection is found again by Path, with its ancestors expanded. A disconnect
 * event for this terminal clears the tree and blocks further requests, and disposing unhooks the
 * events and closes the video.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.Task;
using Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.LiveUS.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Live;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    public class RemoteServiceLiveViewModel : ModalPageViewModel, IRemoteServiceLiveViewModel
    {
        private readonly ExApiTaskHelper _apiHelper;
        private readonly ILiveUSManager _liveUsManager;
        private readonly IPlatformManager _platformManager;
        private readonly IRemoteManagementManager _remoteManagementManager;

        /// <summary>
        /// Flat list of every node returned by LevelFirstTranverse for each root. Search,
        /// visibility, expand/collapse and reselection all work on this list rather than walking
        /// the tree.
        /// </summary>
        private List<ApiInfoViewModel> _allApiInfosByLevel;

        /// <summary>
        /// Set only by OnTerminalDisconnect and never cleared, so after a disconnect no API run or
        /// refresh is started again for this view model.
        /// </summary>
        private bool _disconnect;

        private List<ApiInfoViewModel> _rootApiInfos;

        private string _locateContent;

        private bool _showDisabledApi;

        /// <summary>
        /// True from the moment a task is started until its first StateChanged or an exception.
        /// While it is true, new API runs and refreshes are skipped, not queued.
        /// </summary>
        private bool _working;

        public LiveVideoViewModel MainVideoViewModel { get; private set; }

        public List<ApiInfoViewModel> RootApiInfos
        {
            get { return _rootApiInfos; }
            set
            {
                // In the non-null branch the change notification comes from UpdateApiVisible,
                // which always raises RootApiInfos at its end.
                if (!Equals(_rootApiInfos, value))
                {
                    _rootApiInfos = value;
                    if (value != null)
                    {
                        // The flat list must be rebuilt before the visibility pass, because that
                        // pass reads only _allApiInfosByLevel.
                        _allApiInfosByLevel = value.SelectMany(x => x.LevelFirstTranverse()).ToList();
                        DelayUpdateApiVisible();
                    }
                    else
                    {
                        OnPropertyChanged(() => RootApiInfos);
                    }
                }
            }
        }

        public string LocateContent
        {
            get { return _locateContent; }
            set
            {
                if (_locateContent != value)
                {
                    _locateContent = value;
                    DelayUpdateApiVisible();
                    OnPropertyChanged(() => LocateContent);
                }
            }
        }

        public bool ShowDisabledApi
        {
            get { return _showDisabledApi; }
            set
            {
                if (_showDisabledApi != value)
                {
                    // Clearing the search text first runs a visibility pass under the old flag.
                    // The pass after the flag flips then sets the final state, so the tree never
                    // stays filtered by a search the user can no longer see.
                    LocateContent = null;

                    _showDisabledApi = value;
                    OnShowDisabledApiChanged();
                    RefreshApiVisible();
                }
            }
        }

        private void OnShowDisabledApiChanged()
        {
            if (ShowDisabledApi)
            {
                // The button label names the mode a click switches to: "ShowEnabled" while
                // disabled APIs are shown, "ShowAll" otherwise.
                ShowAllCommand.Description = "ShowEnabled";
            }
            else
            {
                ShowAllCommand.Description = "ShowAll";
            }
        }


        private ApiInfoViewModel _selectedApi;

        private readonly TerminalDetail _terminalDetail;

        private ExecuteApiTask _executeApiTask;

        public ApiInfoViewModel SelectedApi
        {
            get { return _selectedApi; }
            set
            {
                // Only the new item's Selected flag is set here, and no property change is raised
                // for SelectedApi.
                if (_selectedApi == value) return;

                _selectedApi = value;
                if (_selectedApi != null)
                {
                    _selectedApi.Selected = true;
                }
            }
        }

        public ButtonCommand CollapseAllCommand {get;}
        public ButtonCommand ExpandAllCommand {get;}
        public ButtonCommand RefreshCommand {get;}
        public ButtonCommand SelectedApiChangedCommand {get;}
        public ButtonCommand ShowAllCommand {get;}

        public RemoteServiceLiveViewModel(TerminalDetail terminalDetail)
        {
            // _showDisabledApi already defaults to false, so this assignment changes nothing and
            // the setter never reaches ShowAllCommand, which does not exist yet.
            ShowDisabledApi = false;

            _apiHelper = ExApiTaskHelper.GetInstance();
            // The helper is a shared instance, so this subscription must be removed in DoDispose
            // or the handler keeps firing after the page closes.
            _apiHelper.ExecuteApiEventHappened += OnExApiTaskHelperExecuteApiEventHappened;

            _terminalDetail = terminalDetail;

            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            _liveUsManager = AppManager.Instance.GetManager<ILiveUSManager>();
            _remoteManagementManager = AppManager.Instance.GetManager<IRemoteManagementManager>();

            _allApiInfosByLevel = new List<ApiInfoViewModel>();

            MainVideoViewModel = new LiveVideoViewModel(_terminalDetail.Id, _terminalDetail.Description,
                ChannelDescription.TerminalChannel)
            {
                IsShowRetryButton = true
            };

            RefreshCommand = new ButtonCommand(OnRefreshCommandExecuted, "Refresh", null);
            SelectedApiChangedCommand = new ButtonCommand(OnSelectedApiChangedCommandExecuted, "SelectedApiChange", null);
            CollapseAllCommand = new ButtonCommand(OnCollapseAllCommandExecuted, "CollapseAll", null);
            ExpandAllCommand = new ButtonCommand(OnExpandAllCommandExecuted, "ExpandAll", null);
            ShowAllCommand = new ButtonCommand(OnShowAll, "ShowAll", null);

            _remoteManagementManager.TerminalDisconnect += OnTerminalDisconnect;

            _remoteManagementManager.RemoteControlTerminalId = terminalDetail.Id;
            // Must run after the commands, the event hooks and the remote-control id are in place,
            // because the refresh it starts uses OnTaskStateChanged and the terminal data.
            BeginRemoteControl();
        }

        private void BeginRemoteControl()
        {
            PlayTerminalVideo(_terminalDetail.Id);
            OnRefreshCommandExecuted(null);
        }

        /// <summary>
        /// async void, so the caller does not wait. The blocking PlayTerminalVideo call runs on a
        /// worker thread, and any exception is logged instead of reaching the caller.
        /// </summary>
        private async void PlayTerminalVideo(string terminalId)
        {
            try
            {
                var result = await Task.Run(() => _liveUsManager.PlayTerminalVideo(terminalId));
                if (result.Status == false)
                {
                    // The offline hint appears only for an offline terminal, but every failed
                    // result marks the video as ConnectionFail.
                    if (result.TerminalOnlineStatus == TerminalOnlineStatus.Offline)
                    {
                        AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("OpenTerminalFailed");
                    }
                    MainVideoViewModel.VideoStatus = LiveStatus.ConnectionFail;
                    return;
                }
                SetChannelActived(result.ChannelDatass); 
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"PlayTerminalVideo when initialized, ex:{ex}");
            }
        }

        private void OnTerminalDisconnect(object sender, DisconnectArgs e)
        {
            // The manager raises disconnects for all terminals, so events for other ids are
            // ignored.
            if (e.TerminalId == _terminalDetail.Id)
            {
                _disconnect = true;
                // RootApiInfos is bound to the view, so it is cleared on the main dispatcher.
                _platformManager.MainDispatcher.Invoke(() => { RootApiInfos = null; });
            }
        }

        private void OnShowAll(object obj)
        {
            try
            {
                ShowDisabledApi = !_showDisabledApi;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Show diasable button error:{ex}");
            }
        }

        private async void OnExApiTaskHelperExecuteApiEventHappened(object sender, ExecuteApiEventArgs e)
        {
            if (!CheckServerStatus())
            {
                return;
            }

            if (_disconnect)
            {
                return;
            }
            // The sender is taken as the node that raised the run. It becomes the selection even
            // when a task is already running and this request is dropped.
            SelectedApi = (ApiInfoViewModel) sender;
            if (!_working)
            {
                try
                {
                    _executeApiTask = new ExecuteApiTask(_terminalDetail, e.Path, e.Obj, e.Loops);
                    _executeApiTask.StateChanged += OnTaskStateChanged;
                    _working = true;
                    await _executeApiTask.Excute();
                }
                catch (Exception ex)
                {
                    Logger.WriteLineError($"Excute api command error:{ex}");
                    _working = false;
                }
            }
        }

        private bool CheckServerStatus()
        {
            if (!AppManager.Instance.GetManager<IvCloudClientManager>().IsConnected)
            {
                AppManager.Instance.GetManager<IUIManager>().ShowHintMessage("ServerDisconnected");
                return false;
            }
            return true;
        }

        /// <summary>
        /// Any state change clears _working, not only a terminal one. A Failed status shows
        /// DetailType as a hint, and a Finished status rebuilds the tree.
        /// </summary>
        private void OnTaskStateChanged(object sender, EventArgs e)
        {
            _working = false;

            if (_executeApiTask.TaskStatus.TaskStatus == Protocol.Infrastructures.TaskStatus.Failed)
            {
                AppManager.Instance.GetManager<IUIManager>().ShowHintMessage(_executeApiTask.TaskStatus.DetailType.ToString());
            }

            if (_executeApiTask.TaskStatus.TaskStatus == Protocol.Infrastructures.TaskStatus.Finished)
            {
                // The returned root's own node is not shown: its children become the new roots,
                // with a null parent. Assigning them rebuilds the flat list and reruns visibility
                // through the setter.
                RootApiInfos = _executeApiTask.RootApiInfo.Children.Select(x => new ApiInfoViewModel(x, null)).ToList();
                if (ShowDisabledApi)
                {
                    // With disabled APIs shown, every node is made visible again, which overrides
                    // any search filter the setter applied.
                    RefreshApiVisible();
                }
                // Reselection toggles Expanded on bound nodes, so it runs on the main dispatcher.
                _platformManager.MainDispatcher.Invoke(UpdateSelectedApi);
            }
        }

        private void DelayUpdateApiVisible()
        {
            UpdateApiVisible();
        }

        private void SetChannelActived(LiveChannelDatas channelDatas)
        {
            try
            {
                // Channel data for a different terminal, or arriving when no terminal detail is
                // set, is ignored.
                if (channelDatas.TerminalId != _terminalDetail?.Id)
                {
                    return;
                }

                var urlNotifications = channelDatas.UrlNotifications ?? new List<UrlNotification>();
                if (!urlNotifications.Any())
                {
                    // With no URLs the video is marked failed. The lookup below then finds nothing
                    // and leaves the URL unchanged.
                    MainVideoViewModel.VideoStatus = LiveStatus.ConnectionFail;
                }

                // Only the TerminalChannel entry is used. Its URL is pushed to the video view
                // model, which is made visible on the main dispatcher if it is hidden.
                var un = urlNotifications.FirstOrDefault(c => c.Description == ChannelDescription.TerminalChannel);
                if (un != null)
                {
                    Logger.WriteLineInfo(
                        string.Format("terminal[{0}] url[{1}] arrived, status[{2}]", un.Id, un.LiveUrl, un.OpenStatus));
                    MainVideoViewModel.LiveUrl = un.LiveUrl;
                    if(!MainVideoViewModel.IsVisible)
                    _platformManager.MainDispatcher.Invoke(()=>{MainVideoViewModel.IsVisible = true;});
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError(string.Format("Remote service  Live Url Actived error:{0}", ex));
            }
        }

        private void UpdateApiVisible()
        {
            // With no search text, visibility falls back to the ShowDisabledApi and
            // DefaultIsVisible rule.
            if (string.IsNullOrEmpty(LocateContent))
            {
                RefreshApiVisible();
                OnPropertyChanged(() => RootApiInfos);
                return;
            }

            // A node stays visible if it is expanded or its Description contains the text,
            // ignoring case. For example, "net" matches "GetNetwork". If a parent comes after its
            // child in this reversed walk, the Expanded flag set by the child's match also makes
            // the parent visible, and so on up the chain.
            foreach (var viewModel in _allApiInfosByLevel.Reverse<ApiInfoViewModel>())
            {
                if (viewModel.Expanded || viewModel.Description!=null && viewModel.Description.IndexOf(LocateContent, StringComparison.OrdinalIgnoreCase) != -1)
                {
                    viewModel.IsVisible = true;
                    if (viewModel.Parent != null && !viewModel.Parent.Expanded)
                    {
                        viewModel.Parent.Expanded = true;
                    }
                }
                else
                {
                    viewModel.IsVisible = false;
                }
            }
            OnPropertyChanged(() => RootApiInfos);
        }

        private void UpdateSelectedApi()
        {
            // Every non-root node is collapsed first, so only the path to the selection ends up
            // open.
            foreach (var apiInfoViewModel in _allApiInfosByLevel)
            {
                if (apiInfoViewModel.Parent != null)
                {
                    apiInfoViewModel.Expanded = false;
                }
            }

            // SelectedApi still points at a node of the replaced tree, so its Path is used to find
            // the matching node in the new one. If no Path matches, the selection becomes null and
            // nothing is expanded.
            SelectedApi = _allApiInfosByLevel.FirstOrDefault(x => x.Path == SelectedApi?.Path);

            var parent = SelectedApi?.Parent;

            while (parent != null)
            {
                parent.Expanded = true;
                parent = parent.Parent;
            }
        }

        private void RefreshApiVisible()
        {
            foreach (var viewModel in _allApiInfosByLevel)
            {
                // Example: with ShowDisabledApi false, a node whose DefaultIsVisible is false is
                // hidden. With it true, every node is shown.
                viewModel.IsVisible = ShowDisabledApi || viewModel.DefaultIsVisible;
            }
            OnPropertyChanged(() => ShowDisabledApi);
        }

        private async void OnRefreshCommandExecuted(object obj)
        {
            if (!CheckServerStatus())
            {
                return;
            }

            // Same guards as an API run: the server must be connected, the terminal still
            // attached, and no task in flight.
            if (_disconnect)
            {
                return;
            }
            if (_working)
            {
                return;
            }
            try
            {

                // A null path requests the whole API tree, and the result arrives through
                // OnTaskStateChanged.
                _executeApiTask = new ExecuteApiTask(_terminalDetail, null, int.MaxValue, 1);
                _executeApiTask.StateChanged += OnTaskStateChanged;
                _working = true;
                await _executeApiTask.Excute();
            }
            catch (Exception ex)
            {
                _working = false;
                Logger.WriteLineError($"Refresh Command Executed error:{ex}");
            }
        }

        private void OnSelectedApiChangedCommandExecuted(object obj)
        {
        }

        private void OnExpandAllCommandExecuted(object obj)
        {
            // Unlike UpdateSelectedApi, this and collapse-all also change the root nodes.
            foreach (var apiInfoViewModel in _allApiInfosByLevel)
            {
                apiInfoViewModel.Expanded = true;
            }
        }

        private void OnCollapseAllCommandExecuted(object obj)
        {
            foreach (var apiInfoViewModel in _allApiInfosByLevel)
            {
                apiInfoViewModel.Expanded = false;
            }
        }

        protected override void DoDispose()
        {
            // The video view model is disposed and the events are unhooked before the terminal's
            // video is closed. Clearing RemoteControlTerminalId ends this terminal's
            // remote-control registration.
            MainVideoViewModel.Dispose();

            _apiHelper.ExecuteApiEventHappened -= OnExApiTaskHelperExecuteApiEventHappened;
            if (_remoteManagementManager != null)
            {
                _remoteManagementManager.TerminalDisconnect -= OnTerminalDisconnect;
                _remoteManagementManager.RemoteControlTerminalId = string.Empty;
            }
            _liveUsManager.CloseTerminalVideo(_terminalDetail?.Id);

            base.DoDispose();
        }

        protected override void OnClosedRequest()
        {
            // Disposing before the base close request releases the video and event hooks even if
            // closing the page does not dispose it.
            Dispose();
            base.OnClosedRequest();
        }
    }
}
