/*
 * Runs the email path of password recovery. Each EmailAddress edit refreshes both the send-code
 * command and SendVerifyCodeEnable. SendVerifyCode checks the address, calls
 * CountDownSendButton(60) and asks RegisterAccountManager to send a code to the address.
 * RecoverPassword submits the address, code and new password, but only after local checks pass in
 * a fixed order: address, then verify code, then the base class ProCheck. Both network calls set
 * IsBusy inside try/finally, so the flag is cleared even when the await throws.
 */
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RecoverPassword
{
    class EmailRecoverViewModel : RecoverPasswordBaseViewModel
    {
        #region EmailAddress

        private string _emailAddress;

        public string EmailAddress
        {
            get
            {
                return _emailAddress;
            }

            set
            {
                // Unchanged values return early, so retyping the same text raises no
                // notifications.
                if (_emailAddress != value)
                {
                    _emailAddress = value;
                    OnPropertyChanged(()=>EmailAddress);
                    // Both refreshes are needed because the send button reads the command's
                    // can-execute state and SendVerifyCodeEnable separately.
                    SendVerifyCommand.OnCanExecuteChanged();
                    OnSendVerifyCodeEnableChange();
                }
            }
        }
        #endregion

        protected override void OnSendVerifyCodeEnableChange()
        {
            // IsNullOrEmpty lets "  " enable the button; CheckEmailAddress then turns that input
            // into EmailAddressIsEmpty at send time.
            if (string.IsNullOrEmpty(_emailAddress))
            {
                SendVerifyCodeEnable = false;
                return;
            }
            SendVerifyCodeEnable = true;
        }

        private async Task<RecoverPasswordStatus> SendEmailVerifyCode()
        {
            return await RegisterAccountManager.SendRecoverPasswordVerifyCode(_emailAddress);
        }

        protected override async Task<RecoverPasswordStatus> SendVerifyCode()
        {
            //验证输入的地址是否正确
            var result = CheckEmailAddress();
            if (result == RecoverPasswordStatus.Available)
            {
                // The countdown starts before the request is awaited, whatever the request later
                // returns.
                CountDownSendButton(60);
                try
                {
                    IsBusy = true;
                    // The server's status replaces Available and becomes the caller's result; a
                    // failed address check skips this block and returns the check's status.
                    result = await SendEmailVerifyCode();
                }
                finally
                {
                    IsBusy = false;
                }
            }
            return result;
        }

        protected override async Task<RecoverPasswordStatus> RecoverPassword()
        {
            var status = RecoverPasswordStatus.RecoverPasswordFail;
            // There is no catch here, so an exception from SendRecoverPassword propagates; the
            // finally still clears IsBusy.
            try
            {
                IsBusy = true;
                status = await SendRecoverPassword();
            }
            finally
            {
                IsBusy = false;
            }
            return status;
        }

        public async Task<RecoverPasswordStatus> SendRecoverPassword()
        {
            var status = CheckEmailAddress();
            if (status != RecoverPasswordStatus.Available)
            {
                return status;
            }

            // Runs after the address check, so an empty address is reported before a missing code;
            // whitespace-only codes count as missing.
            if (string.IsNullOrWhiteSpace(VerifyCode))
            {
                return RecoverPasswordStatus.VerifyCodeIsInvalid;
            }

            var proStatus = ProCheck();
            if (proStatus != RecoverPasswordStatus.Available)
            {
                return proStatus;
            }
            // Reached only when the address, the code and ProCheck have all passed.
            return await RegisterAccountManager.RecoverPassword(EmailAddress,VerifyCode,Password);
        }

        protected override bool CanSendVerifyCommanExecuted(object arg)
        {
            // Uses the same emptiness rule as OnSendVerifyCodeEnableChange, so the command and the
            // enable flag agree.
            return !string.IsNullOrEmpty(_emailAddress);
        }

        /// <summary>
        /// The order decides the status: "" or "  " gives EmailAddressIsEmpty, text that
        /// Validator.IsEmail rejects gives EmailAddressIsInvalid, and anything else gives
        /// Available.
        /// </summary>
        public RecoverPasswordStatus CheckEmailAddress()
        {
            if (string.IsNullOrWhiteSpace(_emailAddress))
            {
                return RecoverPasswordStatus.EmailAddressIsEmpty;
            }
            if (!Validator.IsEmail(_emailAddress))
            {
                return RecoverPasswordStatus.EmailAddressIsInvalid;
            }
            return RecoverPasswordStatus.Available;
        }

        protected override void OnSubmitCommandIsEnable()
        {
            // All four fields must be non-empty; whether the two passwords match is left to
            // ProCheck at submit time.
            if (string.IsNullOrEmpty(EmailAddress) ||
                string.IsNullOrEmpty(VerifyCode) ||
                string.IsNullOrEmpty(Password) ||
                string.IsNullOrEmpty(ConfirmPassword))
            {
                // False is written only when the command is currently enabled, while the else
                // branch writes true every time.
                if (SubmitCommand.IsEnabled)
                {
                    SubmitCommand.IsEnabled = false;
                }
            }
            else
            {
                SubmitCommand.IsEnabled = true;
            }
       }
    }
}
