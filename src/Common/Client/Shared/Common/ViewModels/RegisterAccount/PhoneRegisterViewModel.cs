/*
 * Runs the phone tab of account registration. Setting PhoneNumber validates it at once: a valid
 * number stops any running countdown through RegisterPhoneOreEmailChanged and enables sending, and
 * an invalid one disables sending. SendVerifyCode requests a code and starts the 60-second
 * countdown only when the server reports SendVerifyCodeSuccess. The base class submit handler
 * calls Register, which sets IsBusy around RegistMobileAccount. RegistMobileAccount checks the
 * number, the code and the base ProCheck before sending number, code, account name and password.
 */
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;
using System.Threading.Tasks;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RegisterAccount
{
    class PhoneRegisterViewModel : RegisterBaseViewModel
    {
        private string _phoneNumber;
        public string PhoneNumber
        {
            get
            {
                return _phoneNumber;
            }

            set
            {
                // An equal value returns early, so a running countdown is not reset by retyping
                // the same number.
                if (_phoneNumber != value)
                {
                    _phoneNumber = value;
                    OnPropertyChanged(()=>PhoneNumber);
                    PhoneNumberChanged();
                }
            }
        }

        private void PhoneNumberChanged()
        {
            // This uses the full mobile check rather than the emptiness test of
            // OnSendVerifyCodeEnableChange, so a non-empty but malformed number keeps sending
            // disabled.
            var validPhoneStatus = CheckPhoneNnmber();
            if (validPhoneStatus == RegistAccountStatus.PhoneNumberIsAvailable)
            {
				// Sets the shared close event, which ends any running countdown, and restores the
				// "GetVerifyCode" label before sending is re-enabled.
				RegisterPhoneOreEmailChanged();
                SendVerifyCodeEnable = true;
                SendVerifyCommand.OnCanExecuteChanged();
                return;
            }
            // The command's can-execute state is only re-raised on the valid path.
            SendVerifyCodeEnable = false;
        }

        public RegistAccountStatus CheckPhoneNnmber()
        {
            if (string.IsNullOrWhiteSpace(_phoneNumber))
            {
                return RegistAccountStatus.PhoneNumberIsEmpty;
            }
            // Validator.IsMobile decides the format; whitespace-only text is reported as
            // PhoneNumberIsEmpty first.
            if (!Validator.IsMobile(_phoneNumber))
            {
                return RegistAccountStatus.PhoneNumberIsInvalid;
            }
            return RegistAccountStatus.PhoneNumberIsAvailable;
        }

        public async Task<RegistAccountStatus> SendPhoneVerifyCode()
        {
            return await RegisterAccountManager.SendVerifyCodeAsync(_phoneNumber);
        }

        public async Task<RegistAccountStatus> RegistMobileAccount()
        {
            var status = CheckPhoneNnmber();
            if (status != RegistAccountStatus.PhoneNumberIsAvailable)
            {
                return status;
            }

            // Whitespace-only codes are rejected locally as VerifyCodeIsInvalid, before account
            // and password checks.
            if (string.IsNullOrWhiteSpace(VerifyCode))
            {
                return RegistAccountStatus.VerifyCodeIsInvalid;
            }

            var proStatus = ProCheck();
            // ProCheck reports RegistInfoIsAvailabe on success, not PhoneNumberIsAvailable, so
            // each check is compared with its own success value.
            if (proStatus != RegistAccountStatus.RegistInfoIsAvailabe)
            {
                return proStatus;
            }

            // Reached only when the number, the code and ProCheck have all passed.
            return await RegisterAccountManager.RegistAccountAsync(PhoneNumber, VerifyCode, AccountName, Password);
        }

        protected override bool CanSendVerifyCommanExecuted(object arg)
        {
            return !string.IsNullOrEmpty(PhoneNumber);
        }

        protected override async Task<RegistAccountStatus> SendVerifyCode()
        {
            var status = CheckPhoneNnmber();
            if (status == RegistAccountStatus.PhoneNumberIsAvailable)
            {
                try
                {
                    IsBusy = true;
                    status = await SendPhoneVerifyCode();
                    // The countdown starts only on a confirmed send, so a failed request leaves
                    // the button usable at once.
                    if (status == RegistAccountStatus.SendVerifyCodeSuccess)
                    {
                        CountDownSendButton(60);
                    }
                }
                finally
                {
                    // The finally clears IsBusy even if the request throws; the exception then
                    // reaches OnSendVerifyCode in the base class, which logs it.
                    IsBusy = false;
                }
            }

            return status;
        }

        protected override void OnSubmitCommandIsEnable()
        {
            if (string.IsNullOrEmpty(PhoneNumber) ||
                string.IsNullOrEmpty(VerifyCode) ||
                string.IsNullOrEmpty(AccountName) ||
                string.IsNullOrEmpty(Password) ||
                string.IsNullOrEmpty(ConfirmPassword) ||
                Password.Length<6 ||
                Password.Length>20)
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

        protected override void OnSendVerifyCodeEnableChange()
        {
            // The PhoneNumber setter calls PhoneNumberChanged rather than this method.
            if (string.IsNullOrEmpty(PhoneNumber))
            {
                SendVerifyCodeEnable = false;
                return;
            }
            SendVerifyCodeEnable = true;
        }

        protected override async Task<RegistAccountStatus> Register()
        {
            // RegistFail is returned only when RegistMobileAccount completes; an exception
            // propagates to OnRegisterAccount after IsBusy is cleared.
            var status = RegistAccountStatus.RegistFail;
            try
            {
                IsBusy = true;
                status = await RegistMobileAccount();
            }
            finally
            {
                IsBusy = false;
            }
            return status;
        }
    }
}
