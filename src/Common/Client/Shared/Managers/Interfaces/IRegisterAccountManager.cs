/*
 * Declares account registration and password recovery, each in two steps: first request a
 * verification code, then submit it with the account details. Because registInfo is read according
 * to CurrentRegistCategory, that category has to be set before these calls. Successful
 * registration and recovery are announced through the two events.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.miviVel.Common.Client.Shared.Managers.Account;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Registers an account and recovers a password by mobile number or e-mail, as
    /// CurrentRegistCategory says.
    /// </summary>
    public interface IRegisterAccountManager : IClientManager
    {
        event EventHandler<CurrentRegisterAccount> RegisterSuccessful;

        event EventHandler RecoverPasswordSuccessful;

        CurrentRegistCategory CurrentRegistCategory { get; set; }

        Task<RegistAccountStatus> SendVerifyCodeAsync(string registInfo);

        Task<RegistAccountStatus> RegistAccountAsync(string registInfo, string verifyCode, string userName, string password);

        Task<RecoverPasswordStatus> SendRecoverPasswordVerifyCode(string registInfo);

        Task<RecoverPasswordStatus> RecoverPassword(string registInfo, string verifyCode, string password);

        /// <summary>
        /// Takes the same CurrentRegisterAccount type that the RegisterSuccessful event carries.
        /// </summary>
        void OnRegisterSuccessful(CurrentRegisterAccount currentRegisterAccount);

        void OnRecoverPasswordSuccessful();
    }
}
