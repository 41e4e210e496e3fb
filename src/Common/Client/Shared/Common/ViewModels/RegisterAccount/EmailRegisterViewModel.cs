/*
 * Handles the e-mail form of account registration. Each change to the address rechecks it and
 * switches whether a verify code may be sent. Sending a code goes through RegisterAccountManager,
 * and a successful send starts the send-button countdown. Registering runs the local checks first
 * and only then calls the manager. IsBusy is held true around each server call.
 */
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RegisterAccount
{
    /// <summary>
    /// The e-mail tab of account registration: the address is checked here before a verify code
    /// is asked for or the account is registered.
    /// </summary>
    class EmailRegisterViewModel : RegisterBaseViewModel
    {
        private string _emailAddress;

        public string EmailAddress
        {
            get { return _emailAddress; }
            set
            {
                if (_emailAddress != value)
                {
                    _emailAddress = value;
                    OnPropertyChanged(() => EmailAddress);
                    // Sending is re-evaluated on every real change, after the property
                    // notification has gone out.
                    EmailAddressChanged();
                }
            }
        }

        private void EmailAddressChanged()
        {
            // Only a well-formed address enables sending; a blank or malformed one disables it.
            if (CheckEmailAddress() == RegistAccountStatus.EmailAddressIsAvailable)
            {
                // A new valid address ends a countdown started for the previous one.
                RegisterPhoneOreEmailChanged();
                SendVerifyCodeEnable = true;
                SendVerifyCommand.OnCanExecuteChanged();
                return;
            }
            SendVerifyCodeEnable = false;
        }

        public RegistAccountStatus CheckEmailAddress()
        {
            // A whitespace-only address counts as empty rather than invalid.
            if (string.IsNullOrWhiteSpace(_emailAddress))
            {
                return RegistAccountStatus.EmailAddressIsEmpty;
            }
            if (!Validator.IsEmail(_emailAddress))
            {
                return RegistAccountStatus.EmailAddressIsInvalid;
            }
            return RegistAccountStatus.EmailAddressIsAvailable;
        }

        protected override bool CanSendVerifyCommanExecuted(object arg)
        {
            // Only a non-empty address is required here, and SendVerifyCode checks the format
            // again before anything is sent.
            return !string.IsNullOrEmpty(EmailAddress);
        }

        protected override async Task<RegistAccountStatus> SendVerifyCode()
        {
            var status = CheckEmailAddress();
            // An empty or malformed address returns its check status without contacting the
            // server.
            if (status == RegistAccountStatus.EmailAddressIsAvailable)
            {
                try
                {
                    IsBusy = true;
                    status = await RegisterAccountManager.SendVerifyCodeAsync(_emailAddress);
                    // Either success status starts the send-button countdown from 60, and any
                    // other status returns without a countdown.
                    if (status == RegistAccountStatus.SendVerifyCodeSuccess || status == RegistAccountStatus.SendEmailSuccess)
                    {
                        CountDownSendButton(60);
                    }
                }
                finally
                {
                    // IsBusy is cleared even when the send throws.
                    IsBusy = false;
                }
            }
            return status;
        }

        protected override void OnSubmitCommandIsEnable()
        {
            // Every field must be filled and the password must be 6 to 20 characters inclusive.
            // For example, a 5-character password keeps Submit disabled and a 20-character one
            // allows it.
            SubmitCommand.IsEnabled = !string.IsNullOrEmpty(EmailAddress) &&
                                      !string.IsNullOrEmpty(VerifyCode) &&
                                      !string.IsNullOrEmpty(AccountName) &&
                                      !string.IsNullOrEmpty(Password) &&
                                      !string.IsNullOrEmpty(ConfirmPassword) &&
                                      Password.Length >= 6 && Password.Length <= 20;
        }

        protected override void OnSendVerifyCodeEnableChange()
        {
            // This looks only at whether the address is empty, not at whether it is valid.
            SendVerifyCodeEnable = !string.IsNullOrEmpty(EmailAddress);
        }

        /// <summary>
        /// The address, the verify code and the account rules are checked in turn; the first
        /// failure is returned and nothing is sent.
        /// </summary>
        protected override async Task<RegistAccountStatus> Register()
        {
            var status = CheckEmailAddress();
            if (status != RegistAccountStatus.EmailAddressIsAvailable)
            {
                return status;
            }
            if (string.IsNullOrWhiteSpace(VerifyCode))
            {
                return RegistAccountStatus.VerifyCodeIsInvalid;
            }
            // The account rules are checked only after the address and the code pass, and anything
            // other than RegistInfoIsAvailabe is returned unchanged.
            var proStatus = ProCheck();
            if (proStatus != RegistAccountStatus.RegistInfoIsAvailabe)
            {
                return proStatus;
            }
            try
            {
                IsBusy = true;
                // IsBusy is set only after all local checks pass, so a rejected form never shows
                // as busy.
                return await RegisterAccountManager.RegistAccountAsync(EmailAddress, VerifyCode, AccountName, Password);
            }
            finally
            {
                IsBusy = false;
            }
        }
    }
}
