using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Signs an account in and off; Login and Logoff tell the outcome.
    /// </summary>
    public interface ILoginManager : IClientManager
    {
        event EventHandler<LoginArgs> Login;

        event EventHandler<LogOffArgs> Logoff;

        /// <summary>
        /// The outcome of the last sign-in, null before the first one and after a log-off.
        /// </summary>
        LoginArgs LoginArgs { get; }

        void AccountLogin(int processId, string accountName, string password, LoginSource loginSource, bool isRememberPassword = true, bool isAutoLogin = true, bool isOffLine = false);

        Task LogOffAsync(bool needKeepConnection, bool changeSeverAddress, bool cancelAutoLogin);
    }
}
