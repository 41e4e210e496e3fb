/*
 * Drives a page that lists remote terminals and lets the user search, page through, connect,
 * disconnect and push patches to them. Initialize, OnSearch and OnRefresh each replace the raw
 * TerminalDetail list with a first page of up to 20 results, and OnSearchMore appends the next
 * page. RefreshView then reconciles that list with the per-terminal view models by Id, reusing
 * existing ones and sorting the result. Bulk commands act only on terminals whose view model is
 * Selected. Around an account relogin, connected terminals are cached by Id so that RefreshView
 * can call Reconnect on them if they come back OffLine within 10 minutes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.IO;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels
{
    public class AfterSalesPageViewModel : TabControlViewModel, IAfterSalesPageViewModel
    {
        /// <summary>
        /// Page size for every fetch; ShowMoreCommand also tests the loaded count against it to
        /// decide whether another page may exist.
        /// </summary>
        private const int DefaultTerminalCount = 20;

        private readonly IRemoteManagementManager _remoteManagementManager;
        private readonly IvCloudClientManager _clientManager;
        private readonly IUIManager _uiManager;
        /// <summary>
        /// Raw terminal data for all pages loaded so far; Initialize, OnSearch and OnRefresh clear
        /// it, OnSearchMore appends to it, and its Count is the offset for the next page.
        /// </summary>
        private List<TerminalDetail> _terminalDetails;
        /// <summary>
        /// Folder under the account's folder, created in the constructor if missing and handed to
        /// every ServiceTerminalViewModel that RefreshView creates.
        /// </summary>
        private readonly string _downloadFolder;

        private List<ServiceTerminalViewModel> _terminalDetailViews;

        /// <summary>
        /// Keyed by terminal Id; filled by OnAccountRelogining with terminals that were connected
        /// at that moment, and emptied entry by entry in RefreshView.
        /// </summary>
        private readonly Dictionary<string, ConnectedCacheInfo> _hasConnectedTerminalInfos;
        /// <summary>
        /// Raised by Initialize and OnRefresh after a reload, but not by OnSearch or OnSearchMore.
        /// </summary>
        public event EventHandler TerminalRefresh;
        public PrimarySearchBarViewModel PrimarySearchBar { get; }
        public List<ServiceTerminalViewModel> TerminalDetailViews
        {
            get => _terminalDetailViews;
            set
            {
                // Notification depends on a different list instance being assigned; changing the
                // current list in place would not raise PropertyChanged, which is why RefreshView
                // builds and assigns a new list.
                if (_terminalDetailViews != value)
                {
                    _terminalDetailViews = value;
                    OnPropertyChanged(() => TerminalDetailViews);
                }
            }
        }
        public ButtonCommand RefreshCommand { get; }
        public ButtonCommand PatchManagementCommand { get; }
        public ButtonCommand SearchMoreCommand { get; }
        public List<ButtonCommand> BulkCommands { get; private set; }
        public AfterSalesPageViewModel()
        {
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            TerminalDetailViews = new List<ServiceTerminalViewModel>();
            RefreshCommand = new ButtonCommand(OnRefresh, "Refresh");

            PrimarySearchBar = new PrimarySearchBarViewModel(OnSearch);
            SearchMoreCommand = new ButtonCommand(OnSearchMore, "SearchMore");

            var pushPatchCommand = new ButtonCommand(OnPushPatch, "BatchPushPatch");
            var connectCommand = new ButtonCommand(OnBulkConnect, "BulkConnect");
            var disconnnectCommand = new ButtonCommand(OnBulkDisconnect, "BulkDisconnect");
            // Order here is connect, disconnect, then push patch.
            BulkCommands = new List<ButtonCommand> { connectCommand, disconnnectCommand, pushPatchCommand };

            PatchManagementCommand = new ButtonCommand(OnPatchManagement, "PatchManagement");
            
            _remoteManagementManager = AppManager.Instance.GetManager<IRemoteManagementManager>();
            _uiManager = AppManager.Instance.GetManager<IUIManager>();

            _remoteManagementManager.SetDefaultRmMessage();

            _downloadFolder = Path.Combine(platformManager.AccountIdFolder, "TerminalLog");
            if (!Directory.Exists(_downloadFolder))
                Directory.CreateDirectory(_downloadFolder);

            _terminalDetails = new List<TerminalDetail>();
            _clientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            // Both handlers are removed in DoDispose.
            _clientManager.AccountRelogining += OnAccountRelogining;
            _clientManager.AccountRelogin += OnAccountRelogin;
            // The patch management button stays visible only when the current account has a
            // feature named "Service".
            var show = AppManager.Instance.GetManager<IAccountManager>().CurrentAccountDetail.Features.Any(t => t.Name == "Service");

            if (!show)
                PatchManagementCommand.IsVisible = false;

            _hasConnectedTerminalInfos = new Dictionary<string, ConnectedCacheInfo>();
        }

        public async Task Initialize()
        {
            try
            {
                IsBusy = true;
                // The search text is reset, so the first page is requested without a keyword.
                PrimarySearchBar.SearchBarText = string.Empty;
                var terminals = await _remoteManagementManager.GetTerminalsAsync(DefaultTerminalCount);
                _terminalDetails.Clear();
                if (terminals.Any())
                {
                    _terminalDetails.AddRange(terminals);
                    //顯示更多按鈕
                    ShowMoreCommand();
                    OnTerminalRefresh();
                    RefreshView(_terminalDetails);

                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"AfterSalesPageViewModel Initialize error: {e}");

            }
            finally
            {
                IsBusy = false;
            }
        }
        private async void OnSearchMore(object obj)
        {
            // The handler returns without fetching while ShowMoreCommand has disabled the command.
            if (!SearchMoreCommand.IsEnabled)
                return;
            try
            {
                IsBusy = true;
                var keyword = (PrimarySearchBar.SearchBarText ?? string.Empty).ToLower();
                // The offset is the number already loaded; with 40 loaded, up to 20 more are
                // requested starting at 40.
                var offset = _terminalDetails.Count;
                // The manager call is synchronous, so it runs through Task.Run rather than
                // directly on the calling thread.
                var terminals = await Task.Run(() =>
                    _remoteManagementManager.GetMoreTerminalsByKeyword(offset,
                        DefaultTerminalCount, keyword));

                // If a search or refresh changed the list while this page was loading, the Count
                // no longer equals the offset. The page is then dropped so it is not appended to a
                // different result set.
                if (terminals.Any() && offset == _terminalDetails.Count)
                {
                    _terminalDetails.AddRange(terminals);

                     //顯示搜尋更多按鈕
                    ShowMoreCommand();
                    RefreshView(_terminalDetails);

                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"AfterSalesPageViewModel OnSearchMore error: {e}");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Only selected terminals that are currently connected are disconnected. With nothing
        /// selected, a hint is shown instead.
        /// </summary>
        private void OnBulkDisconnect(object obj)
        {
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            var selectedterminals = TerminalDetailViews.Where(x => x.Selected).ToList();
            if (!selectedterminals.Any())
            {
                uiManager.ShowHintMessage("NoChoiceTerminal");
                return;
            }
            foreach (var terminal in selectedterminals)
            {
                if (terminal.IsConnected)
                {
                    terminal.BulkDisconnect();
                }
            }
        }

        /// <summary>
        /// Only selected terminals that are not yet connected are connected. With nothing selected,
        /// a hint is shown instead.
        /// </summary>
        private void OnBulkConnect(object obj)
        {
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            var selectedterminals = TerminalDetailViews.Where(x => x.Selected).ToList();
            if (!selectedterminals.Any())
            {
                uiManager.ShowHintMessage("NoChoiceTerminal");
                return;
            }

            foreach (var terminal in selectedterminals)
            {
                if (!terminal.IsConnected)
                {
                    terminal.BulkConnect();
                }
            }
        }
        private async void OnPatchManagement(object obj)
        {
            var page = new PatchManagementPageViewModel();
            await _uiManager.ShowPageAsync<IPatchManagementPageViewModel>(page);
        }

        private async void OnPushPatch(object obj)
        {
            //1. select to be pushed patches
            var uiManager = AppManager.Instance.GetManager<IUIManager>();
            var selectedterminals = TerminalDetailViews.Where(x => x.Selected).ToList();
            if (selectedterminals.Any())
            {
                // Every selected terminal must be connected; a single disconnected one cancels the
                // whole push with a hint.
                if (selectedterminals.Where(x => !x.IsConnected).Any())
                {
                    uiManager.ShowHintMessage("HasNoConnectTerminal");
                    return;
                }

                var page = new SelectPatchPageViewModel(selectedterminals.Select(x => x.Terminal).ToList());
                // The selection page reports the chosen patch through this event, and
                // OnSelectedPatch performs the push.
                page.SelectedPatch += OnSelectedPatch;
                await uiManager.ShowPageAsync<ISelectPatchPageViewModel>(page);
            }
            else
            {
                uiManager.ShowHintMessage("NoChoiceTerminal");
            }

        }
        private void OnSelectedPatch(object sender, PatchInfo info)
        {
            // The selection is read again when the event fires, so it reflects the selection at
            // that moment rather than the list given to the page.
            var terminals = TerminalDetailViews.Where(x => x.Selected).ToList();
            if (!terminals.Any())
                return;

            var workTerminals = new List<ServiceTerminalViewModel>();
            foreach (var terminal in terminals)
            {
                // Terminals reporting Working are skipped; every other selected terminal receives
                // the patch.
                if (terminal.Working)
                {
                    workTerminals.Add(terminal);
                }
                else
                {
                    terminal.PushSelectedPatch(info);
                }
            }
            //notify who is working
            if (workTerminals.Any())
            {
                var workTerminalNames = workTerminals.Select(x => x.DisplayName).ToList();
                var names = string.Join(";", workTerminalNames);
                // The translated text is used as a format string whose first placeholder receives
                // the skipped names joined by ";", for example "A;B".
                var message = string.Format(TranslateHelper.Translate("TerminalInWork"), names);
                _uiManager.ShowHintMessage(message);
            }
        }

        /// <summary>
        /// Unlike Initialize, this runs RefreshView even when nothing matches, so an empty result
        /// clears the view. It does not raise TerminalRefresh.
        /// </summary>
        private async void OnSearch()
        {
            try
            {
                var keyword = (PrimarySearchBar.SearchBarText ?? string.Empty).ToLower();
                IsBusy = true;
                var terminals = await _remoteManagementManager.GetTerminalsByKeyWordAsync(DefaultTerminalCount,keyword);
                _terminalDetails.Clear();
                if (terminals.Any())
                {
                    _terminalDetails.AddRange(terminals);
                    //顯示更多按鈕
                    ShowMoreCommand();

                }
                RefreshView(_terminalDetails);

            }
            catch (Exception e)
            {

                Logger.WriteLineError($"AfterSalesPageViewModel OnSearch error: {e}");
            }

            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Reloads the first page for the current keyword and raises TerminalRefresh.
        /// OnAccountRelogin also calls it.
        /// </summary>
        private async void OnRefresh(object obj)
        {
            try
            {
                var keyword = (PrimarySearchBar.SearchBarText ?? string.Empty).ToLower();
                IsBusy = true;
                var terminals = await _remoteManagementManager.GetTerminalsByKeyWordAsync(DefaultTerminalCount, keyword);
                _terminalDetails.Clear();
                if (terminals.Any())
                {
                    _terminalDetails.AddRange(terminals);
                    //顯示更多按鈕
                    ShowMoreCommand();

                }
                OnTerminalRefresh();

                RefreshView(_terminalDetails);

            }
            catch (Exception e)
            {

                Logger.WriteLineError($"AfterSalesPageViewModel Initialize error: {e}");
            }

            finally
            {
                IsBusy = false;
            }
        }

        private void ShowMoreCommand()
        {
            // Enabled only when the loaded count is a multiple of 20 and differs from
            // MatchTerminalCount. For example, 40 loaded with 57 matching enables it. 57 loaded
            // gives 57 % 20 = 17, which disables it. 40 loaded with 40 matching also disables it.
            if (_terminalDetails.Count % DefaultTerminalCount == 0 && _remoteManagementManager.MatchTerminalCount() != _terminalDetails.Count())
            {
                SearchMoreCommand.IsEnabled = true;
                return;
            }
            SearchMoreCommand.IsEnabled = false;
        }

        /// <summary>
        /// Diffs by Id: drops views whose Id is gone, creates views for new Ids, and updates
        /// surviving views in place, so those instances and any state they hold are kept.
        /// </summary>
        private void RefreshView(List<TerminalDetail> tempTerminals)
        {

            // Works on a copy so that the final assignment is a new instance and the
            // TerminalDetailViews setter notifies.
            var terminals = TerminalDetailViews.ToList();
            var oldTerminalIds = terminals.Select(x => x.Terminal.Id).ToList();
            var termTermianlIds = tempTerminals.Select(x => x.Id).ToList();

            var deleteIds = oldTerminalIds.Where(x => !termTermianlIds.Contains(x)).ToList();
            var add = termTermianlIds.Where(x => !oldTerminalIds.Contains(x)).ToList();
            var updateIds = oldTerminalIds.Where(x => termTermianlIds.Contains(x)).ToList();
            foreach (var id in deleteIds)
            {
                var removed = terminals.FirstOrDefault(x => x.Terminal.Id == id);
                terminals.Remove(removed);
            }

            foreach (var id in add)
            {
                var newTerminal = tempTerminals.FirstOrDefault(x => x.Id == id);
                terminals.Add(new ServiceTerminalViewModel(newTerminal, _downloadFolder));

            }
            foreach (var id in updateIds)
            {
                var changedTerminal = tempTerminals.FirstOrDefault(x => x.Id == id);
                if (changedTerminal != null)
                {
                    var oldTerminal = terminals.FirstOrDefault(x => x.Terminal.Id == id);
                    if (oldTerminal != null)
                    {
                        oldTerminal.Update(changedTerminal);
                        // Relogin cache handling for one terminal. An entry more than 10 minutes
                        // past its DisconnectTime is dropped. A newer entry whose terminal now
                        // reports OffLine is dropped and Reconnect is called. For example, a
                        // terminal cached 4 minutes ago and now OffLine is reconnected, while one
                        // cached 11 minutes ago is only forgotten. A newer entry whose terminal is
                        // not OffLine stays for a later refresh.
                        if (_hasConnectedTerminalInfos.Keys.Contains(changedTerminal.Id))
                        {
                            var connectedInfo = _hasConnectedTerminalInfos[changedTerminal.Id];
                            if (connectedInfo.DisconnectTime.AddMinutes(10) < DateTime.Now)
                            {
                                _hasConnectedTerminalInfos.Remove(changedTerminal.Id);
                            }
                            else if (changedTerminal.Status == TerminalStatus.OffLine)
                            {
                                _hasConnectedTerminalInfos.Remove(changedTerminal.Id);
                                oldTerminal.Reconnect();
                            }
                        }
                    }
                }
            }

            // Sorted by the numeric order of TerminalStatus first, then by Description.
            TerminalDetailViews = terminals.OrderBy(x => x.Terminal.Status).ThenBy(x => x.Description).ToList();
        }

        protected override void DoDispose()
        {
            // Detaches from the client manager's relogin events taken in the constructor.
            _clientManager.AccountRelogining -= OnAccountRelogining;
            _clientManager.AccountRelogin -= OnAccountRelogin;
            base.DoDispose();

        }

        /// <summary>
        /// Once relogin finishes, the list is reloaded with the current keyword. That reload lets
        /// RefreshView reconnect cached terminals.
        /// </summary>
        private void OnAccountRelogin(object sender, EventArgs e)
        {
            OnRefresh(this);
        }
        /// <summary>
        /// Runs as relogin starts. It records every connected terminal with the current time and
        /// marks every online terminal OffLine locally through Update.
        /// </summary>
        private void OnAccountRelogining(object sender, EventArgs e)
        {
            foreach (var terminalViewModel in TerminalDetailViews)
            {
                var t = terminalViewModel.Terminal;
                //特殊處理relogin現象
                if (!_hasConnectedTerminalInfos.Keys.Contains(t.Id))
                {
                    if (terminalViewModel.IsConnected)
                    {
                        //緩存10分鐘歷史
                        _hasConnectedTerminalInfos.Add(t.Id, new ConnectedCacheInfo(t.Id, DateTime.Now));
                    }
                }
                if (terminalViewModel.IsOnline)
                {
                    t.Status = TerminalStatus.OffLine;
                    terminalViewModel.Update(t);
                }
            }
        }

        private void OnTerminalRefresh()
        {
            TerminalRefresh?.Invoke(this, EventArgs.Empty);
        }
    }
}
