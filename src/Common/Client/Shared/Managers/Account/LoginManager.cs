using System;
using System.Linq;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Account
{
    /// <summary>
    /// Signs an account in through the cloud client and keeps its sign-in profile. An offline
    /// sign-in (asked for when the saved profile may be used) that cannot reach the server goes on
    /// with the saved profile when its name and password match; the cloud client signs in again
    /// once the connection is back.
    /// </summary>
    public class LoginManager : ClientManager, ILoginManager
    {
        private readonly IvCloudClientManager _cloudClientManager;
        private readonly ILocalDataManager _localDataManager;
        private readonly ISystemManager _systemManager;

        public event EventHandler<LoginArgs> Login;

        public event EventHandler<LogOffArgs> Logoff;

        public LoginArgs LoginArgs { get; private set; }

        public LoginManager()
        {
            _cloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
            _localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
            _systemManager = AppManager.Instance.GetManager<ISystemManager>();
            // The profiles shown at the login window are those of the server in the settings.
            _localDataManager.AccountProfileConfig.ServerAddress = _systemManager.ServerAddress;
        }

        public void AccountLogin(int processId, string accountName, string password, LoginSource loginSource, bool isRememberPassword = true, bool isAutoLogin = true, bool isOffLine = false)
        {
            var accountProfileConfig = _localDataManager.AccountProfileConfig;
            accountProfileConfig.ServerAddress = _systemManager.ServerAddress;
            var accountProfileItem = accountProfileConfig.AccountProfileItem;
            var clientId = string.IsNullOrEmpty(accountProfileItem.ClientId) ? Guid.NewGuid().ToString("N") : accountProfileItem.ClientId;

            Logger.WriteLineInfo($"LoginManager login begin - account:{accountName} offline:{isOffLine}");
            var status = _cloudClientManager.Login(accountName, password, loginSource, clientId, isOffLine);
            var signedInOffline = false;
            if (status == LoginStatus.Success)
            {
                accountProfileConfig.AddOrUpate(processId, _cloudClientManager.Account.AccountId, accountName,
                    isRememberPassword ? password : string.Empty, isRememberPassword, isAutoLogin, clientId);
                _localDataManager.Store(accountProfileConfig);
            }
            else if (isOffLine && !_cloudClientManager.IsConnected)
            {
                var profile = accountProfileItem.Profiles.FirstOrDefault(p => p.AccountName == accountName && p.AccountPassord == password);
                if (profile != null)
                {
                    accountProfileConfig.AddOrUpate(processId, profile.AccountId, accountName, password, profile.IsRememberPassword, profile.AutoLogin, clientId);
                    _localDataManager.Store(accountProfileConfig);
                    signedInOffline = true;
                }
            }
            Logger.WriteLineInfo($"LoginManager login end - account:{accountName} status:{status} offline:{signedInOffline}");
            LoginArgs = new LoginArgs(signedInOffline, status);
            Login?.Invoke(this, LoginArgs);
        }

        /// <summary>
        /// cancelAutoLogin stops the next start from signing the same account in by itself.
        /// </summary>
        public async Task LogOffAsync(bool needKeepConnection, bool changeSeverAddress, bool cancelAutoLogin)
        {
            var status = await _cloudClientManager.LogoutAsync(needKeepConnection);
            var profile = _localDataManager.ProfileOfLastLogin;
            if (cancelAutoLogin && profile != null)
            {
                profile.AutoLogin = false;
                _localDataManager.Store(_localDataManager.AccountProfileConfig);
            }
            LoginArgs = null;
            Logger.WriteLineInfo($"LoginManager log off - status:{status}");
            Logoff?.Invoke(this, new LogOffArgs(status, changeSeverAddress));
        }
    }
}
