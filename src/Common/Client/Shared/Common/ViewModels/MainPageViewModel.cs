/*
 * Drives the main page: login, loading account data after login, and the menu and toolbar that
 * change with the available plugins. The constructor gets the managers from AppManager, subscribes
 * to account, live-talking, connection and plugin events, and starts the login flow. It then
 * replays the current plugins through OnPluginCollectionChanged so MainMenuItems and ToolCommands
 * match them. Data loads in two stages, local caches first and server data only while connected,
 * with separate paths for PC login, mobile auto login and mobile manual login. Feature changes map
 * to plugin types through _plugins and go to ClientPluginContainer, whose change events update the
 * UI on MainDispatcher; DoDispose detaches the handlers again.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Input;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Args;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Diagnostics;
using Alsaren.miviVel.Common.Client.Shared.Common.Commands;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Account.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.DiagnosisTerm.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Guide.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    public class MainPageViewModel : ModalPageViewModel
    {
        /// <summary>
        /// Each constant is passed as both name arguments of its toolbar ImageCommand, and the
        /// removal code finds the command again by comparing Description with the same constant, so
        /// a command created with another string would never be removed.
        /// </summary>
        private const string SystemSetting = "SystemSetting";
        private const string AfterSales = "AfterSales";
        private const string EntryEditor = "EntryEditor";
        private const string ReportTemplate = "ReportTemplate";
        private const string CoursesReplay = "CoursesReplay";

        /// <summary>
        /// Raised with the main window handle of the report template designer process once that
        /// window exists; see OpenReportTemplateView.
        /// </summary>
        public EventHandler<IntPtr> ShowSecondScreen;

        public ICommand ShowPersonalCenterCommand { get; }


        private readonly IPlatformManager _platformManager;
        private readonly IUIManager _uiManager;
        private readonly ILiveTalkingManager _liveTalkingManager;
        private readonly IvCloudClientManager _miviVelClientManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly IMessageManager _messageManager;
        private readonly IAccountManager _accountManager;

        /// <summary>
        /// Login source passed to the constructor, which is not necessarily the same as
        /// _platformManager.LoginSource; it decides whether toolbar commands and ChatPage are built
        /// for added plugins and whether the guide view model exists.
        /// </summary>
        private readonly LoginSource _loginSource;

        /// <summary>
        /// Maps account feature names to plugin types for OnFeatureCollectionChanged; a feature
        /// whose name has no key here is ignored, so a plugin type is only synchronised once its
        /// key has been added.
        /// </summary>
        private readonly Dictionary<string, PluginType> _plugins;

        private string _userName;
        private byte[] _accountHeadIconSource;

        public byte[] AccountHeadIconSource
        {
            get { return _accountHeadIconSource; }
            // Raises the change notification on every set, even when the same array is assigned
            // again.
            private set
            {
                _accountHeadIconSource = value;
                OnPropertyChanged(() => AccountHeadIconSource);
            }
        }

        private bool _hasLoadUserInfo;
        public bool HasLoadUserInfo
        {
            get
            {
                return _hasLoadUserInfo;
            }
            // Unlike UserName and AccountHeadIconSource, this raises a notification only when the
            // value actually changes.
            set
            {
                if (_hasLoadUserInfo != value)
                {
                    _hasLoadUserInfo = value;
                    OnPropertyChanged(() => HasLoadUserInfo);
                }
            }
        }
        public ChatPageViewModel ChatPage { get; private set; }


        public string UserName
        {
            get { return _userName; }
            private set
            {
                _userName = value;
                OnPropertyChanged(() => UserName);
            }
        }


        public ObservableCollection<IMainMenuItemViewModel> MainMenuItems { get; }

        public ObservableCollection<ImageCommand> ToolCommands { get; private set; }

        /// <summary>
        /// Created on first access and shared by every MainPageViewModel instance, because the
        /// field and the property are static.
        /// </summary>
        private static OfflineHintViewModel _offlineHint;

        public static OfflineHintViewModel OfflineHint => _offlineHint ?? (_offlineHint = new OfflineHintViewModel());

        public TerminalGuideViewModel GuideViewModel { get; }

        /// <summary>
        /// Calls ShowLoginPage(startArgs) without awaiting it, because it is async void, so the
        /// constructor goes on as soon as that method's first await yields; the relogin
        /// subscriptions, the plugin replay and the PC-only feature keys are set up after the login
        /// page has been requested.
        /// </summary>
        public MainPageViewModel(LoginSource loginSource = LoginSource.MobileDevice, string[] startArgs = null)
        {
            Logger.WriteLineInfo("MainPageViewModel construct begin");

            // The clear-cache command is the only toolbar entry that exists before any plugin
            // arrives; the AfterSales command is later inserted in front of it, and the other tool
            // commands are appended after it.
            ToolCommands = new ObservableCollection<ImageCommand>
            {
                new ImageCommand("ClearCache",OnExecuteClearCache,"ClearCache")
            };

            IsVisible = false;

            MainMenuItems = new ObservableCollection<IMainMenuItemViewModel>();

            _plugins = new Dictionary<string, PluginType>
            {
                {"Community", PluginType.Community},
                {"Remedical", PluginType.Remedical},
                {"Live", PluginType.Live},
                {"WorkOrderStystem", PluginType.WorkOrderStystem },
                {"DiagnosisTerm",PluginType.DiagnosisTerm},
                {"Training",PluginType.Training}
            };

            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            // This check uses the platform manager's login source, while the block further down
            // uses the constructor argument.
            if (_platformManager.LoginSource == LoginSource.PersonalComputer)
            {
                _plugins.Add(ReportTemplate, PluginType.ReportTemplate);
            }

            _loginSource = loginSource;
            _miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _messageManager = AppManager.Instance.GetManager<IMessageManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _liveTalkingManager = AppManager.Instance.GetManager<ILiveTalkingManager>();
            _accountManager = AppManager.Instance.GetManager<IAccountManager>();
            var tmManager = AppManager.Instance.GetManager<ITerminalGuideManager>();

            _accountManager.AccountDetailUpdated += OnAccountDetailUpdated;
            _accountManager.FeatureCollectionChanged += OnFeatureCollectionChanged;
            _liveTalkingManager.StartLiveTalkingReceived += OnLiveTalkingStarted;
            _liveTalkingManager.ChatLiveStarted += OnChatLiveStarted;
            ClientPluginContainer.PluginCollectionChanged += OnPluginCollectionChanged;
            _uiManager = AppManager.Instance.GetManager<IUIManager>();

            ShowLoginPage(startArgs);

            _miviVelClientManager.AccountRelogining += OnConnectionOffLine;
            _miviVelClientManager.AccountRelogin += OnAccountRelogin;

            // Replays every plugin that is already available as if it had just been added, so the
            // menu and toolbar are filled even though those plugins were registered before this
            // handler was attached.
            OnPluginCollectionChanged(null, new CollectionChangedArgs<IClientPlugin>(null, ClientPluginContainer.AvailablePlugins));

            ShowPersonalCenterCommand = new RelayCommand(OnShowPersonalCenterCommand);

            // These keys are added after the plugin replay above, so they only matter to later
            // feature-collection changes, and GuideViewModel stays null for any other login
            // source.
            if (loginSource == LoginSource.PersonalComputer)
            {
                _plugins.Add("Service", PluginType.PatchManager);
                _plugins.Add("SalesAgent", PluginType.AfterSales);
                _plugins.Add(CoursesReplay, PluginType.CoursesReplay);
                _plugins.Add("Teaching", PluginType.Teaching);
                GuideViewModel = new TerminalGuideViewModel(tmManager.GuideConfig);
            }

            Logger.WriteLineInfo("MainPageViewModel construct end");
        }

        /// <summary>
        /// Mobile-only counterpart of the private ShowLoginPage(string[]), which returns at once on
        /// MobileDevice login; on Android and iOS this shows the login page only when no profile is
        /// stored for auto login, and it sets IsVisible in both cases.
        /// </summary>
        internal async void ShowLoginPage()
        {
            if (_platformManager.OSType != OSType.Android && _platformManager.OSType != OSType.IOS)
            {
                return;
            }

            try
            {
                var lastLoginProfile = GetLastLoginProfile();
                // A stored profile with AutoLogin set skips the login page entirely; its data is
                // loaded through LoadData.
                if (lastLoginProfile == null || !lastLoginProfile.AutoLogin)
                {
                    _miviVelClientManager.Upgrader.StartCheckNewVersion(false);
                    var loginViewModel = new LoginPageViewModel() { IsAutoLogin = true };
                    await _uiManager.ShowPageAsync<ILoginPageViewModel>(loginViewModel, false);
                }

                // IsVisible is set on the main dispatcher because it drives bound UI;
                // OnAccountRelogin and OnConnectionOffLine only react after this point.
                _platformManager.MainDispatcher.Invoke(() => { IsVisible = true; });
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ShowLoginPage ex:{ex}");
            }
        }

        /// <summary>
        /// On Android the loading runs inside a modal "LoadingFeature" action, and the version
        /// check and contiueAction run in its completion callback; on iOS the loading and the
        /// version check run directly on the caller, and contiueAction is not invoked here.
        /// </summary>
        internal void LoadData(AccountProfile lastLoginProfile, Action contiueAction)
        {
            if (_platformManager.OSType != OSType.Android && _platformManager.OSType != OSType.IOS)
            {
                return;
            }
            try
            {
                if (_platformManager.OSType == OSType.Android)
                {
                    _platformManager.MainDispatcher.DoModalAction(() =>
                    {
                        LoadDataAfterAutoLogin(lastLoginProfile);
                    }, "LoadingFeature", () =>
                    {
                        contiueAction();
                        _miviVelClientManager.Upgrader.StartCheckNewVersion(false);
                    });
                }
                else
                {
                    LoadDataAfterAutoLogin(lastLoginProfile);
                    _miviVelClientManager.Upgrader.StartCheckNewVersion(false);
                }

                _platformManager.MainDispatcher.Invoke(() => { IsVisible = true; });
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"LoadData ex:{ex}");
            }
        }

        /// <summary>
        /// The local data and account caches load synchronously on the caller; the other caches,
        /// the login with the stored profile and the online load all run on one background task, in
        /// that order.
        /// </summary>
        private void LoadDataAfterAutoLogin(AccountProfile lastLoginProfile)
        {
            AppManager.Instance.GetManager<ILocalDataManager>().LoadDataBeforeShowMainPage();
            _accountManager.LoadDataBeforeShowMainPage();
            Task.Run(() =>
            {
                AppManager.Instance.GetManager<ISystemManager>().LoadDataBeforeShowMainPage();
                AppManager.Instance.GetManager<ITrainingManager>().LoadDataBeforeShowMainPage();
                AppManager.Instance.GetManager<IContactsManager>().LoadDataBeforeShowMainPage();
                AppManager.Instance.GetManager<IGroupManager>().LoadDataBeforeShowMainPage();
                AppManager.Instance.GetManager<IMessageManager>().LoadDataBeforeShowMainPage();
                AppManager.Instance.GetManager<IReportTemplateManager>().LoadDataBeforeShowMainPage();

                var loginManager = AppManager.Instance.GetManager<ILoginManager>();
                // Logs in again with the stored name and password; the online load below starts
                // only when LoginArgs reports Success and the client manager reports a connection,
                // otherwise the page keeps only local data.
                loginManager.AccountLogin(0, lastLoginProfile.AccountName, lastLoginProfile.AccountPassord,
                    _platformManager.LoginSource);
                if (loginManager.LoginArgs != null)
                {
                    if (loginManager.LoginArgs.LoginStatus == LoginStatus.Success && _miviVelClientManager.IsConnected)
                    {
                        LoadDataAfterShowMainPage();
                    }
                }
            });
        }

        /// <summary>
        /// Runs the local load and, when connected, the account load inside the modal
        /// "LoadingFeature" action, then hands contiueAction to that action as its continuation.
        /// </summary>
        internal void LoadDataAfterManualLogin(Action contiueAction)
        {
            if (_platformManager.OSType != OSType.Android && _platformManager.OSType != OSType.IOS)
            {
                return;
            }
            _platformManager.MainDispatcher.DoModalAction(() =>
            {
                LoadLocalDataBeforeShowMainPage();
                if (_miviVelClientManager.IsConnected)
                {
                    _accountManager.LoadDataAfterShowMainPage();
                    // With an account detail present, contacts and messages load on a background
                    // task after the modal action's work; without one, they load synchronously
                    // inside the modal action.
                    if (_accountManager.CurrentAccountDetail != null)
                    {
                        Task.Run(() =>
                        {
                            AppManager.Instance.GetManager<IContactsManager>().LoadDataAfterShowMainPage();
                            _messageManager.LoadDataAfterShowMainPage();
                        });
                    }

                    else
                    {
                        AppManager.Instance.GetManager<IContactsManager>().LoadDataAfterShowMainPage();
                        _messageManager.LoadDataAfterShowMainPage();
                    }
                }
            }, "LoadingFeature", contiueAction);
        }

        /// <summary>
        /// Starts ReportTemplateDesigner.exe from the parent directory of
        /// DefaultReportTemplateFolder and returns without doing anything if that directory is
        /// empty, the executable is missing, or a process with that name is already running.
        /// </summary>
        private void OpenReportTemplateView(object obj)
        {
            string userReportTemplateFolder = Path.Combine(_platformManager.AccountIdFolder, "ReportTemplates");
            var path = Path.GetDirectoryName(_platformManager.DefaultReportTemplateFolder);
            if (string.IsNullOrEmpty(path))
            {
                return;
            }

            if (Process.GetProcessesByName("ReportTemplateDesigner").Any())
            {
                return;
            }
            var templateDesignerPath = Path.Combine(path, "ReportTemplateDesigner.exe");
            if (File.Exists(templateDesignerPath))
            {
                Task.Run(async () =>
                {   
                    Process p = new Process();
                    p.StartInfo.FileName = templateDesignerPath;
                    // The designer gets one argument, the user's template folder and the current
                    // language joined by a semicolon, for example
                    // "<AccountIdFolder>/ReportTemplates;en".
                    p.StartInfo.Arguments = $"{userReportTemplateFolder};{TranslateHelper.CurrentLanguage}";
                    if (p.Start())
                    {
                        // MainWindowHandle stays zero until the new process has created its main
                        // window, so the background task polls every 300 ms and raises
                        // ShowSecondScreen only once a real handle exists.
                        while (p.MainWindowHandle == IntPtr.Zero)
                        {
                            await Task.Delay(300);
                        }

                        IntPtr windowHandle = p.MainWindowHandle;
                        ShowSecondScreen?.Invoke(this, windowHandle);
                    }
                }
                );
            }
        }

        /// <summary>
        /// Fires when a chat live session starts: builds the local chat table, attaches its members
        /// from local data by TableId, and shows the chat page; on PC it also starts the live
        /// stream on a background thread. An empty id or a table that cannot be created ends the
        /// handler after logging.
        /// </summary>
        private async void OnChatLiveStarted(object sender, string chatTableId)
        {
            try
            {
                if (string.IsNullOrEmpty(chatTableId))
                {
                    return;
                }

                var localTable = await _messageManager.CreateChatTableAsync(chatTableId);

                if (localTable == null)
                {
                    Logger.WriteLineError($"Chat table {chatTableId} is not existed");
                    return;
                }

                localTable.TableMembers = _localDataManager.GetMany<LocalTableMember>(m => m.TableId == chatTableId);
                await ChatTablePageCreator.ShowChatTablePage(localTable);
                if (_platformManager.LoginSource == LoginSource.PersonalComputer)
                {
                    await Task.Run(() => _liveTalkingManager.StartLive());
                }

            }
            catch (Exception e)
            {
                Logger.WriteLineError($"OnChatLiveStarted error:{e}");
            }
        }

        private void OnLiveTalkingStarted(object sender, LiveTalkingInfo e)
        {
            // The event can arrive off the UI thread, so the receiver page is built and shown on
            // the main dispatcher; the ShowPageAsync task is not awaited.
            _platformManager.MainDispatcher.Invoke(() =>
            {
                var liveTalkingReceieverViewModel = new LiveTalkingReceieverPageViewModel(e);
                _uiManager.ShowPageAsync<ILiveTalkingReceieverPageViewModel>(liveTalkingReceieverViewModel, false, false);

            });

        }

        private void OnExecuteCoursesReplay(object o1)
        {
            _miviVelClientManager.RunVideoManagement();
        }

        /// <summary>
        /// Builds the confirmation text from the installed plugins: with Community and Remedical
        /// both available the subtitle becomes
        /// "(&lt;LocalChatMessage&gt;,&lt;RemedicalCahche&gt;)", with one of them it holds just
        /// that text in parentheses, and with neither it stays empty. The translated
        /// DeleteLocalCache text is then used as the format string for it.
        /// </summary>
        private void OnExecuteClearCache(object o1)
        {
            var messageText = TranslateHelper.Translate("DeleteLocalCache");
            var subTitle = string.Empty;

            if (ClientPluginContainer.AvailablePlugins.Any(x => x.Type == PluginType.Community))
            {
                subTitle = TranslateHelper.Translate("LocalChatMessage");
            }

            if (ClientPluginContainer.AvailablePlugins.Any(x => x.Type == PluginType.Remedical))
            {
                // The comma is added only when the Community part is already there, so a
                // Remedical-only subtitle never starts with a separator.
                subTitle += string.IsNullOrEmpty(subTitle) == true ? TranslateHelper.Translate("RemedicalCahche") : "," + TranslateHelper.Translate("RemedicalCahche");
            }

            if (!string.IsNullOrEmpty(subTitle))
            {
                subTitle = $"({subTitle})";
            }


            var dialogResult = _uiManager.ShowMessageBox("Warning", string.Format(messageText, subTitle), MessageBoxButtonEnum.YesNo);
            if (dialogResult == MessageBoxResult.Yes)
            {
                ClearCacheHelper.ClearCache();
                _uiManager.ShowHintMessage("ClearCacheSuccess");
            }
        }

        private void OnShowSystemSettingPage(object o)
        {
            ShowSystemSettingPage();
        }

        /// <summary>
        /// Does nothing when no System plugin is available or when its view model is not a
        /// SystemSettingViewModel; isDefaultPage is passed to SetSelectedTabItem before the page is
        /// shown.
        /// </summary>
        public async void ShowSystemSettingPage(bool isDefaultPage = false)
        {
            try
            {
                var plugin = ClientPluginContainer.AvailablePlugins.FirstOrDefault(x => x.Type == PluginType.System);
                if (plugin?.ViewModel is SystemSettingViewModel systemVm)
                {
                    systemVm.SetSelectedTabItem(isDefaultPage);
                    await
                        _uiManager.ShowPageAsync<ISystemSettingPageViewModel>(systemVm, needHold: true);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Show system setting page ex :{ex}");
            }
        }

        public async void ShowAfterSalesPage(object o)
        {
            try
            {
                // An after-sales page view model that the UI manager already holds is reused, and
                // a new one is created only when it returns null; the cast below throws if the
                // held one is a different implementation, and that exception is caught and logged.
                var afterSalesPageViewModel = _uiManager.GetPageViewModel<IAfterSalesPageViewModel>() ??
                                              new AfterSalesPageViewModel();

                await
                    _uiManager.ShowPageAsync<IAfterSalesPageViewModel>((AfterSalesPageViewModel)afterSalesPageViewModel,
                        needHold: true);

                // Initialize runs only after ShowPageAsync has completed, so the page is shown
                // first and its data loads afterwards.
                await ((AfterSalesPageViewModel)afterSalesPageViewModel).Initialize();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Show system setting page ex :{ex}");
            }
        }


        private async void OnShowTermWindow(object o)
        {
            try
            {
                var plugin = ClientPluginContainer.AvailablePlugins.FirstOrDefault(x => x.Type == PluginType.DiagnosisTerm);
                if (plugin?.ViewModel is TermsViewViewModel diagnosisTermViewModel)
                {
                    // The term view model is initialised on a background thread and the page is
                    // shown only after that has finished, so the UI thread is not used for the
                    // initialisation.
                    await Task.Run(() =>
                    {
                        diagnosisTermViewModel.Initialize();
                    });

                    await _uiManager.ShowPageAsync<ITermsViewViewModel>(diagnosisTermViewModel, false);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Show term window ex :{ex}");
            }
        }

        /// <summary>
        /// The desktop login flow: on MobileDevice login it returns at once (see the parameterless
        /// overload), otherwise it waits for the login page to finish, loads data through
        /// AfterOnLogin, and only then starts the version check.
        /// </summary>
        private async void ShowLoginPage(string[] startArgs)
        {
            Logger.WriteLineInfo("ShowLoginPage begin");
            try
            {
                if (_platformManager.LoginSource == LoginSource.MobileDevice)
                {
                    return;
                }

                var loginViewModel = new LoginPageViewModel(startArgs);
                await _uiManager.ShowPageAsync<ILoginPageViewModel>(loginViewModel, false);
                AfterOnLogin();

                _miviVelClientManager.Upgrader.StartCheckNewVersion(false);

            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"ShowLoginPage ex: {ex}");
            }

            Logger.WriteLineInfo("ShowLoginPage end");
        }

        private async void OnShowPersonalCenterCommand(object o)
        {
            try
            {
                var plugin = ClientPluginContainer.AvailablePlugins.FirstOrDefault(x => x.Type == PluginType.My);
                // When no My plugin is available, or its view model is not a MyPageViewModel, a
                // null view model is passed to ShowPageAsync.
                var myPageViewModel = plugin?.ViewModel as MyPageViewModel;
                await _uiManager.ShowPageAsync<IMyPageViewModel>(myPageViewModel);
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"OnShowPersonalCenterCommand ex :{ex}");
            }
        }

        /// <summary>
        /// Returns null when no profile item is configured or it has no last-login profile; callers
        /// treat null like a profile without AutoLogin.
        /// </summary>
        private AccountProfile GetLastLoginProfile()
        {
            var accountProfileItem = AppManager.Instance.GetManager<ILocalDataManager>().AccountProfileConfig.AccountProfileItem;
            if (accountProfileItem?.ProfileOfLastLogin != null)
            {
                return accountProfileItem.ProfileOfLastLogin;
            }

            return null;
        }

        /// <summary>
        /// Only MobileDevice logins ask for log-off confirmation before closing; other login
        /// sources close directly through the base class.
        /// </summary>
        protected override void OnClosedRequest()
        {
            var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            if (platformManager.LoginSource == LoginSource.MobileDevice)
            {
                if (ConfirmLogOff())
                {
                    base.OnClosedRequest();
                }
            }
            else
            {
                base.OnClosedRequest();
            }
        }

        public bool ConfirmLogOff()
        {
            var dialogResult = _uiManager.ShowMessageBox("Logoff", "LogOffConfirm",
                MessageBoxButtonEnum.YesNo);
            if (dialogResult == MessageBoxResult.Yes)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Detaches every handler the constructor attached, including the static
        /// ClientPluginContainer event, and then disposes the chat page and each menu item view
        /// model.
        /// </summary>
        protected override void DoDispose()
        {
            _accountManager.FeatureCollectionChanged -= OnFeatureCollectionChanged;
            _accountManager.AccountDetailUpdated -= OnAccountDetailUpdated;
            _liveTalkingManager.StartLiveTalkingReceived -= OnLiveTalkingStarted;
            _liveTalkingManager.ChatLiveStarted -= OnChatLiveStarted;
            _miviVelClientManager.AccountRelogining -= OnConnectionOffLine;
            _miviVelClientManager.AccountRelogin -= OnAccountRelogin;
            ClientPluginContainer.PluginCollectionChanged -= OnPluginCollectionChanged;
            ChatPage?.Dispose();
            foreach (var mainMenuItem in MainMenuItems)
            {
                mainMenuItem.Dispose();
            }
        }

        /// <summary>
        /// A SmallAvatar item replaces the head icon; a NickName or FullName item recomputes
        /// UserName from the current account detail, preferring FullName and falling back to
        /// DisplayName when FullName is empty or whitespace.
        /// </summary>
        private void OnAccountDetailUpdated(object sender, AccountDetailUpdatedArgs args)
        {
            var avatar = args.Items.FirstOrDefault(i => i.AccountItemType == AccountItemType.SmallAvatar);
            if (avatar != null)
            {
                AccountHeadIconSource = avatar.GetValue<byte[]>();
            }

            if (args.Items.FirstOrDefault(i => i.AccountItemType == AccountItemType.NickName ||
                                               i.AccountItemType == AccountItemType.FullName) != null)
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
        /// Reloads server data only when the main page is visible; it also hides the offline hint
        /// and skips the guide check.
        /// </summary>
        private void OnAccountRelogin(object sender, EventArgs eventArgs)
        {
            if (IsVisible)
            {
                LoadDataAfterShowMainPage(true, false);
            }
        }
        /// <summary>
        /// Shows the shared offline hint on the main dispatcher, and only while the main page is
        /// visible.
        /// </summary>
        private void OnConnectionOffLine(object sender, EventArgs eventArgs)
        {
            if (IsVisible)
            {
                AppManager.Instance.GetManager<IPlatformManager>().MainDispatcher.Invoke(() =>
                {
                    OfflineHint.IsVisible = true;
                });
            }
        }

        /// <summary>
        /// Translates feature names to plugin types through _plugins, dropping names it does not
        /// know. For example, an added "Live" feature becomes PluginType.Live, and a removed
        /// "Service" feature becomes PatchManager only when the PC keys were added in the
        /// constructor.
        /// </summary>
        private void OnFeatureCollectionChanged(object sender, CollectionChangedArgs<Feature> collectionChangedArgs)
        {
            var addedItems = collectionChangedArgs.AddedItems;
            var removedItems = collectionChangedArgs.RemovedItems;

            var addedPlugins = new List<PluginType>();
            var removedPlugins = new List<PluginType>();

            foreach (var feature in addedItems)
            {
                if (_plugins.ContainsKey(feature.Name))
                {
                    addedPlugins.Add(_plugins[feature.Name]);
                }
            }

            foreach (var feature in removedItems)
            {
                if (_plugins.ContainsKey(feature.Name))
                {
                    removedPlugins.Add(_plugins[feature.Name]);
                }
            }

            ClientPluginContainer.SychronizePlugins(addedPlugins, removedPlugins);
        }

        /// <summary>
        /// Acts only on PC and only when LoginArgs exists and reports either offline mode or
        /// Success: local data first, then IsVisible, then the server load if connected. When not
        /// connected, HasLoadUserInfo is set directly, so it ends up true on both paths.
        /// </summary>
        private void AfterOnLogin()
        {
            if (_platformManager.LoginSource == LoginSource.PersonalComputer)
            {
                try
                {
                    var loginArgs = AppManager.Instance.GetManager<ILoginManager>().LoginArgs;
                    if (loginArgs != null)
                    {
                        if (loginArgs.IsOffLine || loginArgs.LoginStatus == LoginStatus.Success)
                        {
                            Logger.WriteLineInfo("Begin MainPageViewModel OnLogin ");
                            LoadLocalDataBeforeShowMainPage();
                            _platformManager.MainDispatcher.Invoke(() => { IsVisible = true; });
                            if (_miviVelClientManager.IsConnected)
                            {
                                LoadDataAfterShowMainPage();
                            }
                            else
                            {
                                _platformManager.MainDispatcher.Invoke(() =>
                                {
                                    HasLoadUserInfo = true;
                                });
                            }

                            Logger.WriteLineInfo("End MainPageViewModel OnLogin ");
                        }
                    }
                }
                catch (Exception ex)
                {
                    Logger.WriteLineInfo($"MainPage OnLogin ex: {ex} ");
                }
            }
        }

        /// <summary>
        /// Loads the same caches, in the same order, as LoadDataAfterAutoLogin, but all
        /// synchronously on the caller's thread.
        /// </summary>
        public void LoadLocalDataBeforeShowMainPage()
        {
            AppManager.Instance.GetManager<ILocalDataManager>().LoadDataBeforeShowMainPage();
            _accountManager.LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<ISystemManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<ITrainingManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IContactsManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IGroupManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IMessageManager>().LoadDataBeforeShowMainPage();
            AppManager.Instance.GetManager<IReportTemplateManager>().LoadDataBeforeShowMainPage();
        }

        /// <summary>
        /// On both platforms this hides the offline hint when updateConnectionStatus is set and
        /// then awaits the same load, so the Android branch behaves exactly like the other one;
        /// exceptions are only logged, because the method is async void.
        /// </summary>
        private async void LoadDataAfterShowMainPage(bool updateConnectionStatus = false, bool needCheckShowGuide = true)
        {
            try
            {
                if (_platformManager.OSType == OSType.Android)
                {
                    if (updateConnectionStatus)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            OfflineHint.IsVisible = false;
                        });
                        await DoLoadDataAfterShowMainPage(needCheckShowGuide);
                    }
                    else
                    {
                        await DoLoadDataAfterShowMainPage(needCheckShowGuide);
                    }
                }
                else
                {
                    if (updateConnectionStatus)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            OfflineHint.IsVisible = false;
                        });
                    }

                    await DoLoadDataAfterShowMainPage(needCheckShowGuide);
                }
            }
            catch (Exception ex)
            {
                Logger.WriteLineInfo($"LoadDataAfterShowMainPage ex: {ex} ");
            }
        }

        /// <summary>
        /// Runs on one background task: the account data first, then HasLoadUserInfo on the main
        /// dispatcher, then contacts and messages, and finally the guide check when it is
        /// requested.
        /// </summary>
        private async Task DoLoadDataAfterShowMainPage(bool needCheckShowGuide)
        {
            await Task.Run(() =>
           {
               _accountManager.LoadDataAfterShowMainPage();
               _platformManager.MainDispatcher.Invoke(() =>
               {
                   HasLoadUserInfo = true;
               });

               AppManager.Instance.GetManager<IContactsManager>().LoadDataAfterShowMainPage();
               AppManager.Instance.GetManager<IMessageManager>().LoadDataAfterShowMainPage();

               if (needCheckShowGuide)
               {
                   CheckShowGuide();
               }
           });
        }


        /// <summary>
        /// GuideViewModel exists only for PC logins, so on other logins the guide is never shown;
        /// Finished is reset before IsShowGuide is set, so a guide shown again starts unfinished.
        /// </summary>
        private void CheckShowGuide()
        {
            var tmManager = AppManager.Instance.GetManager<ITerminalGuideManager>();
            if (tmManager.NeedShowGuide() && GuideViewModel != null && !GuideViewModel.IsShowGuide)
            {
                GuideViewModel.Finished = false;
                GuideViewModel.IsShowGuide = true;
            }
        }

        /// <summary>
        /// Handles changes only when OSType is PC. Removals go first, then additions, and every
        /// change to ToolCommands, ChatPage or MainMenuItems is marshalled to the main dispatcher.
        /// </summary>
        private void OnPluginCollectionChanged(object sender, CollectionChangedArgs<IClientPlugin> e)
        {
            if (_platformManager.OSType != OSType.PC)
            {
                return;
            }

            Logger.WriteLineInfo("OnPluginCollectionChanged begin");
            if (e.RemovedItems != null)
            {
                foreach (var item in e.RemovedItems)
                {
                    if (item.Type == PluginType.System)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            var sysCommand = ToolCommands.FirstOrDefault(c => c.Description == SystemSetting);
                            if (sysCommand != null)
                            {
                                ToolCommands.Remove(sysCommand);
                            }
                        });

                    }
                    else if (item.Type == PluginType.AfterSales || item.Type == PluginType.PatchManager)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            var afterSalesCommand = ToolCommands.FirstOrDefault(c => c.Description == AfterSales);
                            if (afterSalesCommand != null)
                            {
                                ToolCommands.Remove(afterSalesCommand);
                            }
                        });

                    }
                    else if (item.Type == PluginType.CoursesReplay)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            var enterEditorCommand = ToolCommands.FirstOrDefault(c => c.Description == CoursesReplay);
                            if (enterEditorCommand != null)
                            {
                                ToolCommands.Remove(enterEditorCommand);
                            }
                        });

                    }
                    else if (item.Type == PluginType.DiagnosisTerm)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            var enterEditorCommand = ToolCommands.FirstOrDefault(c => c.Description == EntryEditor);
                            if (enterEditorCommand != null)
                            {
                                ToolCommands.Remove(enterEditorCommand);
                            }
                        });

                    }
                    else if (item.Type == PluginType.ReportTemplate)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            var reportTemplateCommand = ToolCommands.FirstOrDefault(c => c.Description == ReportTemplate);
                            if (reportTemplateCommand != null)
                            {
                                ToolCommands.Remove(reportTemplateCommand);
                            }
                        });

                    }
                    else if (item.Type == PluginType.Community)
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            ChatPage = null;
                            OnPropertyChanged(() => ChatPage);
                        });
                    }
                    else
                    {
                        _platformManager.MainDispatcher.Invoke(() =>
                        {
                            if (item.ViewModel is IMainMenuItemViewModel mainMenuItem)
                            {
                                MainMenuItems.Remove(mainMenuItem);
                            }
                        });
                    }
                }

            }

            if (e.AddedItems != null)
            {
                foreach (var item in e.AddedItems)
                {
                    // Toolbar commands and ChatPage are only built for the PC login source, while
                    // the menu insertion below runs for every added plugin except None on PC.
                    if (_loginSource == LoginSource.PersonalComputer)
                    {
                        if (item.Type == PluginType.None)
                        {
                            continue;
                        }
                        else if (item.Type == PluginType.AfterSales || item.Type == PluginType.PatchManager)
                        {
                            _platformManager.MainDispatcher.Invoke(() =>
                            {
                                if (!ToolCommands.Any(t => t.Description == AfterSales))
                                {
                                    ToolCommands.Insert(0, new ImageCommand(AfterSales, ShowAfterSalesPage, AfterSales));
                                }

                            });

                        }
                        else if (item.Type == PluginType.CoursesReplay)
                        {
                            _platformManager.MainDispatcher.Invoke(() =>
                            {
                                ToolCommands.Add(new ImageCommand(CoursesReplay, OnExecuteCoursesReplay, CoursesReplay));
                            });
                        }
                        else if (item.Type == PluginType.System)
                        {
                            _platformManager.MainDispatcher.Invoke(() =>
                            {
                                ToolCommands.Add(new ImageCommand(SystemSetting, OnShowSystemSettingPage, SystemSetting));
                            });

                        }
                        else if (item.Type == PluginType.DiagnosisTerm)
                        {
                            _platformManager.MainDispatcher.Invoke(() =>
                            {
                                ToolCommands.Add(new ImageCommand(EntryEditor, OnShowTermWindow, EntryEditor));
                            });
                        }
                        else if (item.Type == PluginType.ReportTemplate)
                        {
                            _platformManager.MainDispatcher.Invoke(() =>
                            {
                                ToolCommands.Add(new ImageCommand(ReportTemplate, OpenReportTemplateView, ReportTemplate));
                            });
                        }
                        else if (item.Type == PluginType.Community)
                        {
                            _platformManager.MainDispatcher.Invoke(() =>
                            {
                                ChatPage = item.ViewModel as ChatPageViewModel;
                                OnPropertyChanged(() => ChatPage);
                            });
                        }
                    }

                    // Keeps MainMenuItems sorted by PluginType: the new item goes before the first
                    // existing item whose type is equal or greater, otherwise at the end. For
                    // example, with existing types [1, 3, 5], type 4 is inserted at index 2,
                    // giving [1, 3, 4, 5], and type 6 is appended when i reaches the last index.
                    if (item.ViewModel is IMainMenuItemViewModel mainMenuItem)
                    {
                        if (MainMenuItems.Count == 0)
                        {
                            _platformManager.MainDispatcher.Invoke(() =>
                            {
                                MainMenuItems.Add(mainMenuItem);
                            });

                        }
                        else
                        {
                            // The loop walks a snapshot, because each insertion happens on the
                            // dispatcher while the indexes are computed here.
                            var mainMenuItemVms = MainMenuItems.ToList();
                            for (int i = 0; i < mainMenuItemVms.Count; i++)
                            {
                                if (mainMenuItem.PluginType <= mainMenuItemVms[i].PluginType)
                                {
                                    _platformManager.MainDispatcher.Invoke(() =>
                                    {
                                        MainMenuItems.Insert(i, mainMenuItem);
                                    });
                                    break;
                                }

                                if (i == mainMenuItemVms.Count - 1)
                                {
                                    _platformManager.MainDispatcher.Invoke(() =>
                                    {
                                        MainMenuItems.Add(mainMenuItem);
                                    });
                                    break;
                                }
                            }
                        }

                    }
                }
            }

            Logger.WriteLineInfo("OnPluginCollectionChanged end");
        }

        /// <summary>
        /// Starts hidden and logs every visibility change; its single shared instance is shown by
        /// OnConnectionOffLine and hidden again when a relogin reloads data.
        /// </summary>
        public class OfflineHintViewModel : ViewModel
        {
            public OfflineHintViewModel()
            {
                IsVisible = false;
            }

            protected override void OnIsVisible()
            {
                Logger.WriteLineInfo($"OfflineHint IsVisible changed - {IsVisible}");
            }
        }
    }
}
