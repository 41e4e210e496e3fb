/*
 * Manages one client connection (a ClientLeaf built from the server address and port held by the
 * system manager) and runs account login, visitor login, scan login, registration, password
 * recovery and logoff over it. Assigning the Leaf property is the single place where a connection
 * is swapped: it tears down the old leaf's keepers, message handler and feature modules, then
 * wires the new leaf to a fresh ConnectionKeeper. A successful login starts a HeartRateKeeper and
 * initializes the feature modules with the account id and current leaf. When the keeper reports
 * the link offline, OnOfflined rebuilds the leaf and logs in again with cached credentials or as a
 * visitor, raising the relogin events. Server notifications for a replaced connection, a changed
 * password and a scan approval arrive through OnMessageArrived, and most state changes are
 * serialized by _clientLoker.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.IUS.Common.Network.Tcp;
using Alsaren.IUS.Common.Transfer;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Initializers;
using Alsaren.miviVel.Protocol.Messages;
using Alsaren.miviVel.Protocol.Messages.Client;
using Alsaren.miviVel.Protocol.Messages.Client.Account;
using Alsaren.miviVel.Protocol.Messages.Client.Login;
using Alsaren.miviVel.Protocol.Messages.Login;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient
{
    /// <summary>
    /// Owns the feature modules and the connection they share; the leaf handed to each module's
    /// Initialize is the one current at login time.
    /// </summary>
    internal class miviVelClientManager : ClientManager, IvCloudClientManager
    {
        /// <summary>
        /// Passed as the third argument to every HeartRateKeeper created here; its meaning and unit
        /// are defined by HeartRateKeeper.
        /// </summary>
        private const int HeartRateTime = 1;
        /// <summary>
        /// Recreated for every non-null leaf assigned to Leaf; its Offlined event is what drives
        /// OnOfflined.
        /// </summary>
        private ConnectionKeeper _connectionKeeper;
        /// <summary>
        /// Exists only after a successful login on a Dual-mode leaf; stopped whenever the leaf is
        /// replaced and cleared in OnOfflined.
        /// </summary>
        private HeartRateKeeper _heartRateKeeper;
        /// <summary>
        /// Rebuilt from the system manager's address and port on each reset, so a changed server
        /// address is picked up by the next leaf.
        /// </summary>
        private ITcpCreator _tcpCreator;
        /// <summary>
        /// The source of the last login; the notification handlers use it to choose between
        /// reconnecting and dropping the leaf, and logoff and the account data message send it.
        /// </summary>
        private LoginSource _loginSource;
        /// <summary>
        /// Taken from the last login result, reused for a visitor relogin after reconnection, and
        /// sent in the account data message.
        /// </summary>
        private string _sessionId;
        private ClientLeaf _leaf;
        /// <summary>
        /// Cached by Login so OnOfflined can log in again after a reconnect and RunVideoManagement
        /// can pass it on.
        /// </summary>
        private string _password;
        private string _accountName;
        /// <summary>
        /// Set by Login and ScanLoginSuccess only; VisitorLogin keeps the visitor id local, so this
        /// keeps its previous value after a visitor login.
        /// </summary>
        private string _accountId;
        private ISystemManager _systemManager;
        public event EventHandler AccountRelogining;
        public event EventHandler AccountRelogin;
        public event EventHandler ConnectionReplaced;
        public event EventHandler<string> AccountPasswordChanged;
        public event EventHandler<LoginStatus> VisitorReloginFail;
        public event EventHandler<bool> ScanLoginState;
        private ClientAccountMessage _accountDataMessage;
        /// <summary>
        /// Guards leaf replacement, logins, logoffs and offline handling; it is held across network
        /// sends. Monitor locks are reentrant, so OnOfflined can call Login and VisitorLogin, which
        /// lock it again on the same thread.
        /// </summary>
        private object _clientLoker = new object();
        /// <summary>
        /// Set by GetUniqueCode and compared with incoming scan-success notifications; cleared
        /// after a match so the same code cannot start a second session.
        /// </summary>
        private string _currentUniqueCode = string.Empty;
        public ClientAccountMessage AccountDataMessage { get => _accountDataMessage; }
        /// <summary>
        /// False when there is no leaf; Login and VisitorLogin send nothing unless this is true.
        /// </summary>
        public bool IsConnected
        {
            get
            {
                return this.Leaf != null && this.Leaf.Online;
            }
        }

        /// <summary>
        /// Created lazily by the Leaf setter on the first non-null leaf and moved onto later leaves
        /// with Reset.
        /// </summary>
        public IUpgrader Upgrader { get; private set; }

        public IRemedical Remedical { get; }

        public ICommunity Community { get; }

        public IMessageCenter MessageCenter { get; }

        public IAccount Account { get; }

        public IReport Report { get; }

        public IShare Share { get; }

        public ILive Live { get; }

        public IWorkOrderSystem WorkOrderSystem { get; }

        public ITraining Training { get; }

        public IAssignTerminal AssignTerminal { get; }

        public ILiveTalking LiveTalking { get; }

        public IAfterSales AfterSales { get; }

        public ICarotid Carotid { get; }

        public ITeaching Teaching { get; }

        /// <summary>
        /// Swaps the active connection; assigning the same instance does nothing. Setting null is
        /// how the manager drops the connection on dispose and on notifications for non-mobile
        /// sources.
        /// </summary>
        public ClientLeaf Leaf
        {
            get
            {
                return _leaf;
            }
            set
            {
                if (_leaf != value)
                {
                    if (_leaf != null)
                    {
                        // Keepers are stopped and the handler detached before Close, so the old
                        // leaf's Offlined and MessageArrived events no longer reach this manager.
                        _heartRateKeeper?.Stop();
                        if (_connectionKeeper != null)
                        {
                            _connectionKeeper.Offlined -= OnOfflined;
                            _connectionKeeper.Stop();
                        }
                        _leaf.MessageArrived -= OnMessageArrived;
                        _leaf.Close();
                        // The modules were initialized against the old leaf by a login method;
                        // they are disposed here and are only initialized again by the next
                        // successful login, not by this setter.
                        this.Remedical.Dispose();
                        this.MessageCenter.Dispose();
                        this.Account.Dispose();
                        this.Report.Dispose();
                        this.Community.Dispose();
                        this.WorkOrderSystem.Dispose();
                        this.Training.Dispose();
                        this.LiveTalking.Dispose();
                        this.AfterSales.Dispose();
                        this.Share.Dispose();
                        this.Carotid.Dispose();
                        this.Teaching.Dispose();
                    }
                    _leaf = value;
                    if (_leaf != null)
                    {
                        _leaf.MessageArrived += OnMessageArrived;
                        // Only the connection keeper is started for a new leaf; a heartbeat is
                        // started by a login, not here.
                        _connectionKeeper = new ConnectionKeeper(this.Leaf);
                        _connectionKeeper.Offlined += OnOfflined;
                        _connectionKeeper.Start();
                    }
                    // An existing Upgrader follows the connection: it is disposed when the leaf is
                    // cleared and reset onto the new leaf otherwise.
                    if (this.Upgrader is Upgrader)
                    {
                        var upgrader = (Upgrader)this.Upgrader;
                        if (value == null)
                        {
                            upgrader.Dispose();
                        }
                        else
                        {
                            upgrader.Reset(_leaf);
                        }
                    }
                    // Reached with a null Upgrader only before the first leaf, so the first
                    // non-null leaf creates it.
                    if (_leaf != null && this.Upgrader == null)
                    {
                        this.Upgrader = new Upgrader(_leaf);
                    }
                }
            }
        }

        /// <summary>
        /// Builds every feature module, then the TCP creator and the first Dual-mode leaf;
        /// ClientTagsInitializer.Initialize runs before that leaf is constructed.
        /// </summary>
        public miviVelClientManager()
        {
            Logger.WriteLineDebug("miviVelClientManager construct begin");
            this.Remedical = new Remedical();
            Logger.WriteLineDebug("miviVelClientManager Remedical end");
            this.Community = new Community();
            Logger.WriteLineDebug("miviVelClientManager Community end");
            this.MessageCenter = new MessageCenter();
            Logger.WriteLineDebug("miviVelClientManager MessageCenter end");
            this.Account = new Account();
            Logger.WriteLineDebug("miviVelClientManager Account end");
            this.Report = new Report();
            this.Share = new Share();
            Logger.WriteLineDebug("miviVelClientManager Report end");
            this.Live = new Live();
            Logger.WriteLineDebug("miviVelClientManager Live end");
            this.WorkOrderSystem = new WorkOrderSystem();
            Logger.WriteLineDebug("miviVelClientManager WorkOrderSystem end");
            this.AssignTerminal = new AssignTerminal();
            Logger.WriteLineDebug("miviVelClientManager AssignTerminal end");
            this.Training = new Training();
            Logger.WriteLineDebug("miviVelClientManager Training end");
            this.LiveTalking = new LiveTalking();
            Logger.WriteLineDebug("miviVelClientManager LiveTalking end");
            this.AfterSales = new AfterSales();
            Logger.WriteLineDebug("miviVelClientManager AfterSales end");
            this.Carotid = new Carotid();
            this.Teaching = new Teaching();
            // The server address and port are read here and read again on every leaf reset.
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();
            _tcpCreator = new TcpCreator(_systemManager.ServerAddress, _systemManager.Port);
            Logger.WriteLineDebug("miviVelClientManager _tcpCreator end");
            ClientTagsInitializer.Initialize();
            Logger.WriteLineDebug("miviVelClientManager ClientTagsInitializer.Initialize() end");
            // Assigning through the property hooks OnMessageArrived and starts the connection
            // keeper for this leaf.
            this.Leaf = new ClientLeaf(new LeafIdContext(), LeafMode.Dual, _tcpCreator);
            Logger.WriteLineDebug("miviVelClientManager Leaf end");
            // Every place that builds a leaf registers this callback again; it reads the fields at
            // call time, so it reflects the latest login.
            this.Leaf.RegisterGetAccountDataMessageFunc(GetAccountDataMessage);
            Logger.WriteLineDebug("miviVelClientManager construct end");
        }

        /// <summary>
        /// Runs when the connection keeper reports the leaf offline, while holding the lock so it
        /// cannot interleave with a login or logoff. It drops the heartbeat, tries to build a new
        /// online leaf, and when that works logs in again, as a visitor or with the cached account
        /// credentials.
        /// </summary>
        private void OnOfflined(object sender, EventArgs eventArgs)
        {
            lock (_clientLoker)
            {
                try
                {
                    // A null leaf means the manager was disposed or the connection was dropped on
                    // purpose, so there is nothing to reconnect.
                    if (this.Leaf == null)
                    {
                        return;
                    }
                    Logger.WriteLineInfo("OnOfflined Enter");
                    // The heartbeat belongs to the lost session; clearing it stops
                    // StartBackgroundKeeper from restarting it before the next login.
                    _heartRateKeeper?.Stop();
                    _heartRateKeeper = null;
                    var localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();

                    // AccountRelogining is raised only when a last-login profile exists, and it is
                    // raised before the reconnect is known to succeed.
                    if (localDataManager.ProfileOfLastLogin != null)
                    {
                        OnAccountRelogining();
                    }
                    // The reset replaces Leaf only when the new leaf comes up online, which also
                    // stops the keeper that raised this event and starts a new one; otherwise the
                    // offline leaf stays and the Online check below skips the relogin.
                    TryResetClientLeaf();
                    if (this.Leaf.Online)
                    {
                        var accountManager = AppManager.Instance.GetManager<IAccountManager>();
                        // A visitor relogs with the stored visitor id and the last session id and
                        // returns here, so the account path below is never tried for a visitor.
                        // Statuses other than Success and ReconnectionFailed are only logged.
                        if (accountManager.IsVisitor && localDataManager.ProfileOfLastLogin != null)
                        {
                            var loginStatus = this.VisitorLogin(_loginSource, localDataManager.AccountId, _sessionId);
                            switch (loginStatus)
                            {
                                case LoginStatus.Success:
                                    OnAccountRelogin();
                                    break;

                                case LoginStatus.ReconnectionFailed:
                                    VisitorReloginFail?.Invoke(this, loginStatus);
                                    break;
                            }
                            Logger.WriteLineInfo($"ReLogin Status:{loginStatus.ToString()}");
                            return;
                        }
                        var loginArgs = AppManager.Instance.GetManager<ILoginManager>().LoginArgs;
                        // An account relogin needs login arguments that show offline mode or a
                        // previous success, a last-login profile, and non-blank cached
                        // credentials; otherwise the leaf is reconnected but no session is
                        // restored.
                        if (loginArgs != null && (loginArgs.IsOffLine || loginArgs.LoginStatus == LoginStatus.Success))
                        {
                            if (localDataManager.ProfileOfLastLogin != null)
                            {
                                if (!string.IsNullOrWhiteSpace(_accountName) && !string.IsNullOrWhiteSpace(_password))
                                {
                                    var clientId = localDataManager.AccountProfileConfig.AccountProfileItem.ClientId;
                                    Logger.WriteLineInfo("Auto login after reconnected");
                                    // isOffine is false here, so a WrongPassword result does not
                                    // clear the saved password.
                                    var loginStatus = Login(_accountName, _password, _loginSource, clientId, false);
                                    if (loginStatus == LoginStatus.Success)
                                    {
                                        OnAccountRelogin();
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    // Failures are logged and not rethrown, so they do not propagate back into the
                    // connection keeper that raised the event.
                    Logger.WriteLineError($"OnOfflined{e}");
                }
            }
        }

        /// <summary>
        /// Each notification type is checked separately; a Convert that yields null means the
        /// message is not of that type. Every matched notification is answered with CCR.OK before
        /// it is handled.
        /// </summary>
        private void OnMessageArrived(object sender, MessageArrivedEventArgs e)
        {
            var connectionReplacedNotification = ConnectionReplacedNotification.Convert(e.Message);
            if (connectionReplacedNotification != null)
            {
                e.Reply(CCR.OK);
                this.OnHandleConnectionReplacedNotification();
            }
            var changeUserPasswordNotification = ChangeUserPasswordNotification.Convert(e.Message);
            if (changeUserPasswordNotification != null)
            {
                e.Reply(CCR.OK);
                OnHandleUserPasswordChangedNotification(changeUserPasswordNotification.AccountId);
            }
            var scanLoginNotification = ScanSuccessNotification.Convert(e.Message);
            if (scanLoginNotification != null)
            {
                e.Reply(CCR.OK);
                var uniqueCode = scanLoginNotification.UniqueCode;
                // Only the code this client last received from GetUniqueCode starts a session;
                // notifications carrying any other code are acknowledged and ignored.
                if (_currentUniqueCode == uniqueCode)
                {
                    this.ScanLoginSuccess(scanLoginNotification.AccountId, scanLoginNotification.AccountSessionId);
                    _currentUniqueCode = string.Empty;
                }
            }
        }

        /// <summary>
        /// For a mobile source a new leaf replaces the current one, which leaves the client
        /// connected but logged out with its modules disposed; for other sources the leaf is
        /// dropped entirely. The saved password is then cleared and subscribers are notified.
        /// </summary>
        private void OnHandleUserPasswordChangedNotification(string accountId)
        {
            lock (_clientLoker)
            {
                if (_loginSource == LoginSource.MobileDevice)
                {
                    _tcpCreator = new TcpCreator(_systemManager.ServerAddress, _systemManager.Port);
                    this.Leaf = new ClientLeaf(new LeafIdContext(), LeafMode.Dual, _tcpCreator);
                    this.Leaf.RegisterGetAccountDataMessageFunc(GetAccountDataMessage);
                }
                else
                {
                    this.Leaf = null;
                }
            }
            // Called after the lock is released, so AccountPasswordChanged subscribers run without
            // holding _clientLoker.
            this.OnAccountPasswordChanged(accountId);
        }

        /// <summary>
        /// Rewrites the last-login profile with an empty password string and stores it, so the
        /// cleared password is kept after this call; then raises AccountPasswordChanged. Also
        /// reached from Login on a WrongPassword result when isOffine is true.
        /// </summary>
        private void OnAccountPasswordChanged(string accountId)
        {
            var localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            var accountProfileConfig = localDataManager.AccountProfileConfig;
            var loginAccountProfile = localDataManager.ProfileOfLastLogin;
            if (loginAccountProfile != null)
            {
                accountProfileConfig.AddOrUpate(loginAccountProfile.ProcessId, loginAccountProfile.AccountId,
                        loginAccountProfile.AccountName, string.Empty, true, false, accountProfileConfig.AccountProfileItem.ClientId);
                localDataManager.Store(accountProfileConfig);
            }
            this.AccountPasswordChanged?.Invoke(this, accountId);
        }

        /// <summary>
        /// Same reconnect-or-drop choice as for a password change, then raises ConnectionReplaced
        /// outside the lock.
        /// </summary>
        private void OnHandleConnectionReplacedNotification()
        {
            lock (_clientLoker)
            {
                if (_loginSource == LoginSource.MobileDevice)
                {
                    _tcpCreator = new TcpCreator(_systemManager.ServerAddress, _systemManager.Port);
                    this.Leaf = new ClientLeaf(new LeafIdContext(), LeafMode.Dual, _tcpCreator);
                    this.Leaf.RegisterGetAccountDataMessageFunc(GetAccountDataMessage);
                }
                else
                {
                    this.Leaf = null;
                }
            }
            this.ConnectionReplaced?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Always rebuilds _tcpCreator, but swaps Leaf only when the new leaf is online; an offline
        /// candidate is closed and the current leaf is kept. A successful swap disposes the modules
        /// and stops the heartbeat, so a logged-in session must log in again. It takes no lock of
        /// its own.
        /// </summary>
        public void TryResetClientLeaf()
        {
            Logger.WriteLineInfo("TryResetClientLeaf- new TcpCreator");
            _tcpCreator = new TcpCreator(_systemManager.ServerAddress, _systemManager.Port);
            Logger.WriteLineInfo("TryResetClientLeaf- new ClientLeaf");
            // With no valid IP address no leaf is built, and the current leaf keeps running on the
            // previous creator.
            if (!_tcpCreator.HasValidIpAddress)
            {
                return;
            }
            var newLeaf = new ClientLeaf(new LeafIdContext(), LeafMode.Dual, _tcpCreator);
            if (newLeaf.Online)
            {
                this.Leaf = newLeaf;
                this.Leaf.RegisterGetAccountDataMessageFunc(GetAccountDataMessage);
            }
            else
            {
                newLeaf.Close();
            }
            Logger.WriteLineInfo("TryResetClientLeaf- new ClientLeaf end");
        }

        /// <summary>
        /// Credentials and source are cached before anything is sent, so even a failed attempt
        /// leaves them for OnOfflined to reuse. A null result or a disconnected client yields
        /// Unknown, a timeout yields ConnectionTmeout and a NotConnectedException yields
        /// ConnectServerFailed; other exceptions are logged and also yield Unknown.
        /// </summary>
        public LoginStatus Login(string accountName, string password, LoginSource loginSource, string clientId, bool isOffine = false)
        {
            lock (_clientLoker)
            {
                _loginSource = loginSource;
                _accountName = accountName;
                _password = password;
                if (this.IsConnected)
                {
                    // When the system manager reports a replaced login server, the leaf is rebuilt
                    // before sending; the request then goes to whatever Leaf is current after that
                    // reset.
                    if (_systemManager.IsReplaceLoginServer())
                    {
                        TryResetClientLeaf();
                    }
                    Logger.WriteLineInfo("Send LoginRequest");
                    var request = new ClientLoginRequest(accountName, password, loginSource, clientId, true);
                    try
                    {
                        var result = LoginResult.Convert(this.Leaf.Send(request));
                        if (result != null)
                        {
                            // Session and account ids are taken from any parsed result, including
                            // failed ones.
                            _sessionId = result.AccountSessionId;
                            _accountId = result.AccountId;
                            var status = result.Status;
                            if (status == LoginStatus.Success)
                            {
                                Logger.WriteLineInfo($"LoginRequest Success - account:{accountName}");
                                // A heartbeat runs only on Dual-mode leaves; every leaf built in
                                // this manager uses LeafMode.Dual.
                                if (this.Leaf.Mode == LeafMode.Dual)
                                {
                                    _heartRateKeeper = new HeartRateKeeper(_sessionId, this.Leaf, HeartRateTime);
                                    _heartRateKeeper.Start();
                                }

                                // A module that throws is logged and the rest of the list is
                                // skipped, but the call still returns Success.
                                try
                                {
                                    Logger.WriteLineInfo("Begin to initialzie different modules");
                                    this.Remedical.Initialize(_accountId, Leaf);
                                    this.Community.Initialize(_accountId, Leaf);
                                    this.MessageCenter.Initialize(_accountId, this.Leaf);
                                    this.Account.Initialize(_accountId, Leaf);
                                    this.Report.Initialize(_accountId, Leaf);
                                    this.Live.Initialize(_accountId, Leaf);
                                    this.WorkOrderSystem.Initialize(_accountId, Leaf);
                                    this.AssignTerminal.Initialize(_accountId, Leaf);
                                    this.Training.Initialize(_accountId, Leaf);
                                    this.LiveTalking.Initialize(_accountId, Leaf);
                                    this.AfterSales.Initialize(_accountId, Leaf);
                                    this.Share.Initialize(_accountId, Leaf);
                                    this.Carotid.Initialize(_accountId, Leaf);
                                    this.Teaching.Initialize(_accountId, Leaf);
                                    Logger.WriteLineInfo("End to initialzie different modules");
                                }
                                catch (Exception ex)
                                {
                                    Logger.WriteLineError($"Initialize after login sucess ex:{ex}");
                                }
                            }
                            else
                            {
                                // Only an offline-mode login rejected for a wrong password clears
                                // the saved password and raises AccountPasswordChanged.
                                if (isOffine && status == LoginStatus.WrongPassword)
                                {
                                    this.OnAccountPasswordChanged(_accountId);
                                }
                            }
                            return result.Status;
                        }
                    }
                    catch (ConnectionTimeoutException)
                    {
                        return LoginStatus.ConnectionTmeout;
                    }
                    catch (NotConnectedException)
                    {
                        return LoginStatus.ConnectServerFailed;
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLineError($"Login ex:{ex}");
                    }
                }
                return LoginStatus.Unknown;
            }
        }

        /// <summary>
        /// Asks the server to approve the given scan code for the current account. Returns true
        /// only when the reply converts to a ResultMessage equal to CCR.OK; an
        /// InvalidOperationException is logged and yields false, and other exceptions reach the
        /// caller.
        /// </summary>
        public bool ScanLogin(string uniqueCode, LoginSource loginSource, string additionalInformation)
        {
            try
            {
                var request = new ScanLoginRequest(uniqueCode, _accountId, loginSource, additionalInformation);
                var result = this.Leaf.Send(request);
                if (result != null)
                {
                    var resultMessage = ResultMessage.Convert(result);
                    if (resultMessage != null && resultMessage == CCR.OK)
                    {
                        return true;
                    }
                }
            }
            catch (InvalidOperationException e)
            {
                Logger.WriteLineError($"ScanLogin error：{e}");
            }
            return false;
        }

        /// <summary>
        /// Runs from OnMessageArrived when a scan notification matches the pending code. It repeats
        /// the Login success steps with the notified ids, without taking the lock.
        /// </summary>
        private void ScanLoginSuccess(string accountId, string sessionId)
        {
            _sessionId = sessionId;
            _accountId = accountId;
            if (this.Leaf.Mode == LeafMode.Dual)
            {
                _heartRateKeeper = new HeartRateKeeper(_sessionId, this.Leaf, HeartRateTime);
                _heartRateKeeper.Start();
            }

            try
            {
                Logger.WriteLineInfo("[ScanLogin] Begin to initialzie different modules");
                this.Remedical.Initialize(_accountId, Leaf);
                this.Community.Initialize(_accountId, Leaf);
                this.MessageCenter.Initialize(_accountId, this.Leaf);
                this.Account.Initialize(_accountId, Leaf);
                this.Report.Initialize(_accountId, Leaf);
                this.Live.Initialize(_accountId, Leaf);
                this.WorkOrderSystem.Initialize(_accountId, Leaf);
                this.AssignTerminal.Initialize(_accountId, Leaf);
                this.Training.Initialize(_accountId, Leaf);
                this.LiveTalking.Initialize(_accountId, Leaf);
                this.AfterSales.Initialize(_accountId, Leaf);
                this.Share.Initialize(_accountId, Leaf);
                this.Carotid.Initialize(_accountId, Leaf);
                this.Teaching.Initialize(_accountId, Leaf);
                // Raised only after every module initialized; if one throws, the error is logged
                // and ScanLoginState is not raised.
                this.ScanLoginState?.Invoke(this, true);
                Logger.WriteLineInfo("[ScanLogin] End to initialzie different modules");
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"[ScanLogin] Initialize after login sucess ex:{ex}");
            }
        }

        /// <summary>
        /// Requests a fresh scan code and remembers it for matching in OnMessageArrived. Returns an
        /// empty string when there is no usable response, and in that case the previously pending
        /// code stays in place.
        /// </summary>
        public string GetUniqueCode()
        {
            if (_systemManager.IsReplaceLoginServer())
            {
                TryResetClientLeaf();
            }
            var request = new GetUniqueCodeRequest();
            var response = this.Leaf.Send(request);
            if (response != null)
            {
                var result = GetUniqueCodeResult.Convert(response);
                if (result != null)
                {
                    _currentUniqueCode = result.UniqueCode;
                    return result.UniqueCode;
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns RegistFail when the response is missing or is not a RegistAccountResult;
        /// exceptions from Send reach the caller.
        /// </summary>
        public RegistAccountStatus SendVerifyCode(string registInfo, RegistInfoCategory registInfoCategory, string clientLanguage)
        {
            if (_systemManager.IsReplaceLoginServer())
            {
                TryResetClientLeaf();
            }
            var request = new SendVerifyCodeRequest(registInfo, registInfoCategory, clientLanguage);
            var response = this.Leaf.Send(request);
            if (response != null)
            {
                var result = RegistAccountResult.Convert(response);
                if (result != null)
                {
                    return result.RegistAccountStatus;
                }
            }
            return RegistAccountStatus.RegistFail;
        }

        /// <summary>
        /// Same reset-then-send pattern as SendVerifyCode; the server's status is returned as is,
        /// with RegistFail for no usable response.
        /// </summary>
        public RegistAccountStatus RegistAccount(string registInfo, string verifyCode, string userName, string password, RegistInfoCategory registInfoCategory)
        {
            if (_systemManager.IsReplaceLoginServer())
            {
                TryResetClientLeaf();
            }
            var request = new RegistAccountRequest(registInfo, verifyCode, userName, password, registInfoCategory);
            var response = this.Leaf.Send(request);
            if (response != null)
            {
                var result = RegistAccountResult.Convert(response);
                if (result != null)
                {
                    return result.RegistAccountStatus;
                }
            }
            return RegistAccountStatus.RegistFail;
        }

        /// <summary>
        /// Runs on the thread pool under the lock, sending a logoff built from the cached name,
        /// password and source. Returns the server's status, or Unknown when the reply cannot be
        /// parsed or the send throws.
        /// </summary>
        public async Task<LogoffStatus> LogoutAsync(bool needKeepConnection = false)
        {
            return await Task.Run(() =>
            {
                lock (_clientLoker)
                {
                    try
                    {
                        AppManager.Instance.GetManager<ILocalDataManager>();
                        var request = new ClientLogoffRequest(_accountName, _password, _loginSource);
                        var result = LogoffResult.Convert(this.Leaf.Send(request));
                        if (result != null)
                        {
                            return result.Status;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLineError($"LogoutAsync ex {ex}");
                    }
                    finally
                    {
                        // This finally block runs on both the success return and the failure path,
                        // so the storage URL cache is always cleared and, when requested, a reset
                        // is attempted.
                        StorageUrlHelper.ClearCachStorageUrl();
                        try
                        {
                            if (needKeepConnection)
                            {
                                // A reset that succeeds disposes the modules and stops the
                                // heartbeat while leaving the client connected for the next login.
                                TryResetClientLeaf();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteLineError($"KeepConnection failed, ex: {ex}");
                        }
                    }
                    return LogoffStatus.Unknown;
                }
            });
        }

        /// <summary>
        /// Logs in anonymously, passing the visitor id and session id when relogging after a
        /// reconnect. Not connected, an unparsable reply and unexpected inner exceptions all return
        /// MaxVisitor; a failure outside the inner try returns Unknown.
        /// </summary>
        public LoginStatus VisitorLogin(LoginSource loginSource, string visitorAccountId = "", string sessionId = "")
        {
            try
            {
                lock (_clientLoker)
                {
                    _loginSource = loginSource;
                    if (this.IsConnected)
                    {
                        var request = new VisitorLoginRequest(loginSource, visitorAccountId, sessionId);
                        try
                        {
                            var result = LoginResult.Convert(this.Leaf.Send(request));
                            if (result != null)
                            {
                                // The visitor session id is cached for the next relogin, while the
                                // account id stays local and is passed only to the modules.
                                _sessionId = result.AccountSessionId;
                                var accountId = result.AccountId;
                                var status = result.Status;
                                if (status == LoginStatus.Success)
                                {
                                    Logger.WriteLineInfo($"Visitor Login Success {accountId}");
                                    if (this.Leaf.Mode == LeafMode.Dual)
                                    {
                                        _heartRateKeeper = new HeartRateKeeper(_sessionId, this.Leaf, HeartRateTime);
                                        _heartRateKeeper.Start();
                                    }
                                    try
                                    {
                                        this.Remedical.Initialize(accountId, Leaf);
                                        this.Community.Initialize(accountId, Leaf);
                                        this.MessageCenter.Initialize(accountId, this.Leaf);
                                        this.Account.Initialize(accountId, Leaf);
                                        this.Report.Initialize(accountId, Leaf);
                                        this.Live.Initialize(accountId, Leaf);
                                        this.WorkOrderSystem.Initialize(accountId, Leaf);
                                        this.AssignTerminal.Initialize(accountId, Leaf);
                                        this.Training.Initialize(accountId, Leaf);
                                        this.LiveTalking.Initialize(accountId, Leaf);
                                        this.Carotid.Initialize(accountId, Leaf);
                                        this.Teaching.Initialize(accountId, Leaf);
                                    }
                                    catch (Exception ex)
                                    {
                                        Logger.WriteLineError($"Visitor Initialize after login sucess ex:{ex}");
                                    }
                                }
                                return result.Status;
                            }
                        }
                        catch (ConnectionTimeoutException)
                        {
                            return LoginStatus.ConnectionTmeout;
                        }
                        catch (NotConnectedException)
                        {
                            return LoginStatus.ConnectServerFailed;
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteLineError($"VisitorLogin ex:{ex}");
                        }
                    }
                    return LoginStatus.MaxVisitor;
                }
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"VisitorLogin failed: {e}");
                return LoginStatus.Unknown;
            }
        }

        /// <summary>
        /// Same shape as LogoutAsync, but the request carries the account id held by the local data
        /// manager instead of cached credentials.
        /// </summary>
        public async Task<LogoffStatus> VisitorLogoutAsync(bool needKeepConnection = false)
        {
            return await Task.Run(() =>
            {
                lock (_clientLoker)
                {
                    try
                    {
                        var uid = AppManager.Instance.GetManager<ILocalDataManager>().AccountId;
                        var request = new VisitorLogoffRequest(uid, _loginSource);
                        var result = LogoffResult.Convert(this.Leaf.Send(request));
                        if (result != null)
                        {
                            return result.Status;
                        }
                    }
                    catch (Exception ex)
                    {
                        Logger.WriteLineError($"VisitorLogoutAsync ex {ex}");
                    }
                    finally
                    {
                        StorageUrlHelper.ClearCachStorageUrl();
                        try
                        {
                            if (needKeepConnection)
                            {
                                TryResetClientLeaf();
                            }
                        }
                        catch (Exception ex)
                        {
                            Logger.WriteLineError($"KeepConnection failed, ex: {ex}");
                        }
                    }
                    return LogoffStatus.Unknown;
                }
            });

        }

        /// <summary>
        /// Unlike registration, this sends on the current leaf without a server-replacement reset;
        /// no usable response gives ConnectFail.
        /// </summary>
        public RecoverPasswordStatus SendRecoverPasswordVerifyCode(string registInfo, RegistInfoCategory registInfoCategory, string clientLanguage)
        {
            var request = new SendRecoverPasswordVerifyCodeRequest(registInfo, registInfoCategory, clientLanguage);
            var response = this.Leaf.Send(request);
            if (response != null)
            {
                var result = RecoverPasswordResult.Convert(response);
                if (result != null)
                {
                    return result.RecoverPasswordStatus;
                }
            }
            return RecoverPasswordStatus.ConnectFail;
        }

        /// <summary>
        /// Returns the server's recovery status, or ConnectFail when the response is missing or is
        /// not a RecoverPasswordResult.
        /// </summary>
        public RecoverPasswordStatus RecoverPassword(string registInfo, string verifyCode, string password, RegistInfoCategory category)
        {
            var request = new RecoverPasswordRequest(registInfo, verifyCode, password, category);
            var response = this.Leaf.Send(request);
            if (response != null)
            {
                var result = RecoverPasswordResult.Convert(response);
                if (result != null)
                {
                    return result.RecoverPasswordStatus;
                }
            }
            return RecoverPasswordStatus.ConnectFail;
        }

        /// <summary>
        /// Starts the video management executable from the application base directory, passing
        /// server:port, the current language, -u name and -p password, each escaped and wrapped in
        /// quotes. Returns true once the process has started and false, after logging, on any
        /// exception such as a missing executable.
        /// </summary>
        public bool RunVideoManagement()
        {
            var fileName = string.Empty;
            try
            {
                fileName = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "miviVel.Video.Management.exe");
                using (var process = new Process())
                {
                    process.StartInfo.FileName = fileName;
                    process.StartInfo.Arguments = $"\"{EscapeArgument($"{_systemManager.ServerAddress}:{_systemManager.Port}")}\" \"{EscapeArgument(TranslateHelper.CurrentLanguage)}\" -u \"{EscapeArgument(_accountName)}\" -p \"{EscapeArgument(_password)}\"";
                    process.StartInfo.UseShellExecute = false;
                    process.StartInfo.RedirectStandardInput = true;
                    process.StartInfo.RedirectStandardOutput = true;
                    process.StartInfo.RedirectStandardError = true;
                    process.StartInfo.CreateNoWindow = false;
                    process.Start();
                    // Close frees this Process object's handle without ending the started program;
                    // nothing waits for it or reads its redirected streams.
                    process.Close();
                }
                return true;
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"RunVideoManagement {fileName} error:{e}");
                return false;
            }
        }

        /// <summary>
        /// Escapes a value for use inside a quoted Windows command-line argument; null or empty
        /// becomes empty, which the caller still wraps in quotes.
        /// </summary>
        private static string EscapeArgument(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }
            // Backslashes in front of a quote are doubled and the quote is escaped: a\"b becomes
            // a\\\"b, so the child sees a\"b.
            var escaped = Regex.Replace(value, @"(\\*)""", "$1$1\\\"");
            // Trailing backslashes are doubled because the caller appends a closing quote: dir\
            // becomes dir\\, which parses back to dir\ instead of escaping that quote.
            return Regex.Replace(escaped, @"(\\+)$", "$1$1");
        }

        /// <summary>
        /// Deletes only the files directly inside the download cache folder; subfolders are left
        /// untouched and a missing folder is a no-op.
        /// </summary>
        public async Task ClearDownloadFileCacheAsync()
        {
            await Task.Run(() =>
            {
                var platformManager = AppManager.Instance.GetManager<IPlatformManager>();
                var downloadFolder = platformManager.DownloadFileCacheFolder;
                if (Directory.Exists(downloadFolder))
                {
                    var files = Directory.GetFiles(downloadFolder);
                    foreach (var file in files)
                    {
                        FileHelper.DeleteFile(file);
                    }
                }
            });
        }

        /// <summary>
        /// Clearing Leaf under the lock runs the setter's teardown: keepers stopped, leaf closed,
        /// modules and Upgrader disposed.
        /// </summary>
        protected override void OnDisposeManagedResource()
        {
            lock (_clientLoker)
            {
                this.Leaf = null;
            }
        }

        protected virtual void OnAccountRelogining()
        {
            this.AccountRelogining?.Invoke(this, EventArgs.Empty);
        }
        protected virtual void OnAccountRelogin()
        {
            this.AccountRelogin?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Restarts whichever keepers currently exist by stopping and then starting each one;
        /// before a login, or after an offline event, only the connection keeper is running.
        /// </summary>
        public void StartBackgroundKeeper()
        {
            _connectionKeeper?.Stop();
            _heartRateKeeper?.Stop();
            _connectionKeeper?.Start();
            _heartRateKeeper?.Start();
        }

        /// <summary>
        /// Supplied to every leaf through RegisterGetAccountDataMessageFunc; null fields become
        /// empty strings, so the message always carries strings even before a login.
        /// </summary>
        private Message GetAccountDataMessage()
        {
            return new ClientAccountMessage(_accountId ?? string.Empty, _accountName ?? string.Empty,
                _sessionId ?? string.Empty, _loginSource);
        }
    }
}
