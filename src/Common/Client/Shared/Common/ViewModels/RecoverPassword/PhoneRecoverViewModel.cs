/*
 * Runs the phone path of password recovery and mirrors the email recovery view model, with
 * PhoneNumber in place of the address. A PhoneNumber edit refreshes the send command and
 * SendVerifyCodeEnable. SendVerifyCode checks the number, calls CountDownSendButton(60) and
 * requests a code. RecoverPassword checks the number, the code and ProCheck, in that order, before
 * asking RegisterAccountManager to reset the password. IsBusy wraps each awaited server call in
 * try/finally.
 */
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;


namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RecoverPassword
{
    class PhoneRecoverViewModel : RecoverPasswordBaseViewModel
    {
        #region PhoneNumber
        private string _phoneNumber;

        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }

            set
            {
                // The early return on equal values keeps repeated input from re-raising change and
                // can-execute events.
                if (_phoneNumber != value)
                {
                    _phoneNumber = value;
                    OnPropertyChanged(()=>PhoneNumber);
                    SendVerifyCommand.OnCanExecuteChanged();
                    OnSendVerifyCodeEnableChange();
                }
            }
        }
        
        #endregion

        protected override void OnSendVerifyCodeEnableChange()
        {
            // Only emptiness is checked here, so text that Validator.IsMobile later rejects still
            // enables the button.
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                SendVerifyCodeEnable = false;
                return;
            }
            SendVerifyCodeEnable = true;
        }

        /// <summary>
        /// Whitespace-only input yields PhoneNumberIsEmpty rather than PhoneNumberIsInvalid,
        /// because the emptiness test runs first.
        /// </summary>
        public RecoverPasswordStatus CheckPhoneNnmber()
        {
            if (string.IsNullOrWhiteSpace(_phoneNumber))
            {
                return RecoverPasswordStatus.PhoneNumberIsEmpty;
            }
            if (!Validator.IsMobile(_phoneNumber))
            {
                return RecoverPasswordStatus.PhoneNumberIsInvalid;
            }
            return RecoverPasswordStatus.Available;
        }


        protected override bool CanSendVerifyCommanExecuted(object arg)
        {
            // Mirrors the IsNullOrEmpty rule of OnSendVerifyCodeEnableChange so both stay in step.
            return !string.IsNullOrEmpty(PhoneNumber);
        }

        protected override async Task<RecoverPasswordStatus> SendVerifyCode()
        {
            var result = CheckPhoneNnmber();
            if (result == RecoverPasswordStatus.Available)
            {
                // Called before the request, so the 60-second countdown begins whether or not the
                // send succeeds.
                CountDownSendButton(60);
                try
                {
                    IsBusy = true;
                    // A thrown exception leaves this method without a status, but the finally
                    // still resets IsBusy.
                    result = await SendPhoneVerifyCode();
                }
                finally
                {
                    IsBusy = false;
                }
            }
            return result;
        }

        protected override void OnSubmitCommandIsEnable()
        {
            // Submit needs the number, code, password and confirmation all non-empty; their format
            // is checked only by SendRecoverPassword.
            if (string.IsNullOrEmpty(PhoneNumber)||
                string.IsNullOrEmpty(VerifyCode)||
                string.IsNullOrEmpty(Password)||
                string.IsNullOrEmpty(ConfirmPassword))
            {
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

        public async Task<RecoverPasswordStatus> SendPhoneVerifyCode()
        {
            return await RegisterAccountManager.SendRecoverPasswordVerifyCode(_phoneNumber);
        }

        protected override async Task<RecoverPasswordStatus> RecoverPassword()
        {
            var status = RecoverPasswordStatus.RecoverPasswordFail;
            // With no catch, an exception from SendRecoverPassword propagates after IsBusy is
            // cleared.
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
            // Local checks run before any server call, and the first failing status is returned:
            // number, then verify code, then ProCheck.
            var status = CheckPhoneNnmber();
            if (status != RecoverPasswordStatus.Available)
            {
                return status;
            }

            if (string.IsNullOrWhiteSpace(VerifyCode))
            {
                return RecoverPasswordStatus.VerifyCodeIsInvalid;
            }

            var proStatus = ProCheck();
            if (proStatus != RecoverPasswordStatus.Available)
            {
                return proStatus;
            }
            // Reached only when every local check reports Available; the manager's status is
            // returned unchanged.
            return await RegisterAccountManager.RecoverPassword(_phoneNumber, VerifyCode, Password);
        }
    }
}
