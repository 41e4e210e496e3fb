/*
 * Declares the cloud client contract that other managers depend on. It covers the connection
 * state, the events raised around re-login, replaced connections and password changes, and one
 * getter per feature module. It also declares synchronous sign-in, registration and
 * password-recovery calls that return status values, plus asynchronous sign-out and cache
 * clearing. It extends IClientManager, so callers obtain it as a manager, as ExamRecordManager
 * does through AppManager.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Network.Leaf;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// The cloud client: the connection to the server, sign-in and sign-out, and the feature
    /// modules of the signed-in account.
    /// </summary>
    public interface IvCloudClientManager : IClientManager
    {
        event EventHandler AccountRelogining;

        event EventHandler AccountRelogin;

        event EventHandler ConnectionReplaced;

        event EventHandler<string> AccountPasswordChanged;

        bool IsConnected { get; }

        /// <summary>
        /// Leaf is the only property with a setter, so callers can replace the connection object
        /// directly as well as through TryResetClientLeaf.
        /// </summary>
        ClientLeaf Leaf { get; set; }

        IUpgrader Upgrader { get; }

        IRemedical Remedical { get; }

        ICommunity Community { get; }

        IMessageCenter MessageCenter { get; }

        IAccount Account { get; }

        IReport Report { get; }

        IShare Share { get; }

        ILive Live { get; }

        ITraining Training { get; }

        ILiveTalking LiveTalking { get; }

        IAfterSales AfterSales { get; }

        ITeaching Teaching { get; }

        IAssignTerminal AssignTerminal { get; }

        ICarotid Carotid { get; }

        void TryResetClientLeaf();

        LoginStatus Login(string accountName, string password, LoginSource loginSource, string clientId, bool isOffine = false);

        Task<LogoffStatus> LogoutAsync(bool needKeepConnection = false);

        RegistAccountStatus SendVerifyCode(string registInfo, RegistInfoCategory registInfoCategory, string clientLanguage);

        RegistAccountStatus RegistAccount(string registInfo, string verifyCode, string userName, string password, RegistInfoCategory registInfoCategory);

        RecoverPasswordStatus SendRecoverPasswordVerifyCode(string registInfo, RegistInfoCategory registInfoCategory, string clientLanguage);

        RecoverPasswordStatus RecoverPassword(string registInfo, string verifyCode, string password, RegistInfoCategory category);

        bool RunVideoManagement();

        Task ClearDownloadFileCacheAsync();
    }
}
