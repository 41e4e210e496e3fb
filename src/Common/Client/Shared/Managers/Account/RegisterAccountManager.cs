/*
 * Wraps the cloud client's blocking registration and password-recovery calls in Task.Run so that
 * callers can await them. Each call picks the phone or e-mail channel from CurrentRegistCategory.
 * The calls never raise the success events themselves: a caller raises them through
 * OnRegisterSuccessful and OnRecoverPasswordSuccessful once a flow has finished.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Account
{
    /// <summary>
    /// Registers an account and recovers a password through the cloud client, by mobile number or
    /// e-mail as CurrentRegistCategory says; verify codes are sent in the current language.
    /// </summary>
    public class RegisterAccountManager : ClientManager, IRegisterAccountManager
    {
        private readonly IvCloudClientManager _cloudClientManager;

        public event EventHandler<CurrentRegisterAccount> RegisterSuccessful;

        public event EventHandler RecoverPasswordSuccessful;

        public CurrentRegistCategory CurrentRegistCategory { get; set; }

        /// <summary>
        /// Every value other than Mobile maps to FromEmail, so any further category would be sent
        /// as e-mail.
        /// </summary>
        private RegistInfoCategory RegistInfoCategory =>
            CurrentRegistCategory == CurrentRegistCategory.Mobile ? RegistInfoCategory.FromPhone : RegistInfoCategory.FromEmail;

        public RegisterAccountManager()
        {
            // The cloud client manager is fetched once here, so AppManager must already hold it
            // when this manager is built.
            _cloudClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
        }

        public Task<RegistAccountStatus> SendVerifyCodeAsync(string registInfo)
        {
            // The category and the language are read inside the lambda on a pool thread, so they
            // take their values at the moment the task starts, not at the moment of this call.
            return Task.Run(() => _cloudClientManager.SendVerifyCode(registInfo, RegistInfoCategory, TranslateHelper.CurrentLanguage));
        }

        public Task<RegistAccountStatus> RegistAccountAsync(string registInfo, string verifyCode, string userName, string password)
        {
            return Task.Run(() => _cloudClientManager.RegistAccount(registInfo, verifyCode, userName, password, RegistInfoCategory));
        }

        public Task<RecoverPasswordStatus> SendRecoverPasswordVerifyCode(string registInfo)
        {
            return Task.Run(() => _cloudClientManager.SendRecoverPasswordVerifyCode(registInfo, RegistInfoCategory, TranslateHelper.CurrentLanguage));
        }

        public Task<RecoverPasswordStatus> RecoverPassword(string registInfo, string verifyCode, string password)
        {
            return Task.Run(() => _cloudClientManager.RecoverPassword(registInfo, verifyCode, password, RegistInfoCategory));
        }

        public void OnRegisterSuccessful(CurrentRegisterAccount currentRegisterAccount)
        {
            RegisterSuccessful?.Invoke(this, currentRegisterAccount);
        }

        public void OnRecoverPasswordSuccessful()
        {
            RecoverPasswordSuccessful?.Invoke(this, EventArgs.Empty);
        }
    }
}
