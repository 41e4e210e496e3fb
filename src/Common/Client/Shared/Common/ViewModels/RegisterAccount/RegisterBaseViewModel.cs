/*
 * Provides the shared state and flow for the registration tabs. The VerifyCode, AccountName,
 * Password and ConfirmPassword setters call the overridable OnSubmitCommandIsEnable so a subclass
 * can toggle SubmitCommand. The send button runs OnSendVerifyCode, which awaits the subclass
 * SendVerifyCode, and submit runs OnRegisterAccount, which awaits Register. Both handlers log
 * exceptions and always push the final status into RegistStatus, which shows a hint. The resend
 * countdown runs on a worker task and ends early when the shared ManualResetEvent is set. ProCheck
 * gives subclasses the common account and password rules.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RegisterAccount
{
    internal abstract class RegisterBaseViewModel : TabItemViewModel
    {
        protected readonly IRegisterAccountManager RegisterAccountManager;
        protected readonly IUIManager UIManager;

        /// <summary>
        /// Given to SendVerifyCommand in the constructor as its can-execute test, so each subclass
        /// decides when sending is allowed.
        /// </summary>
        protected abstract bool CanSendVerifyCommanExecuted(object arg);

        #region CurrentSelectedRegist
        private bool _isForeign;

        public bool IsForeign
        {
            get
            {
                return _isForeign;
            }

            // Stores the value without raising a change notification; it is set once through an
            // object initializer.
            set
            {
                if (_isForeign != value)
                {
                    _isForeign = value;
                }
            }
        }
        #endregion

        #region VerifyCode

        private string _verifyCode;

        public string VerifyCode
        {
            get
            {
                return _verifyCode;
            }

            set
            {
                if (_verifyCode != value)
                {
                    _verifyCode = value;
                    OnPropertyChanged("VerifyCode");
                    // Each of the four text setters re-runs the subclass enable rule, so submit
                    // tracks every edit.
                    OnSubmitCommandIsEnable();
                }
            }
        }
        #endregion

        #region AccountName

        private string _accountName;

        public string AccountName
        {
            get
            {
                return _accountName;
            }

            set
            {
                if (_accountName != value)
                {
                    _accountName = value;
                    OnPropertyChanged("AccountName");
                    OnSubmitCommandIsEnable();
                }
            }
        }
        #endregion

        #region Password

        private string _password;

        public string Password
        {
            get
            {
                return _password;
            }

            set
            {
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged("Password");
                    OnSubmitCommandIsEnable();
                }
            }
        }
        #endregion

        #region ConfirmPassword

        private string _confirmPassword;

        public string ConfirmPassword
        {
            get
            {
                return _confirmPassword;
            }

            set
            {
                if (_confirmPassword != value)
                {
                    _confirmPassword = value;
                    OnPropertyChanged("ConfirmPassword");
                    OnSubmitCommandIsEnable();
                }
            }
        }

        #endregion

        #region SendVerifyCodeEnable

        private bool _sendVerifyCodeEnable;

        public bool SendVerifyCodeEnable
        {
            get
            {
                return _sendVerifyCodeEnable;
            }

            set
            {
                if (_sendVerifyCodeEnable != value)
                {
                    _sendVerifyCodeEnable = value;
                    // Keeps the command's IsEnabled in step with the bound flag; only real changes
                    // are pushed.
                    SendVerifyCommand.IsEnabled = value;
                    OnPropertyChanged("SendVerifyCodeEnable");
                }
            }
        }

        #endregion

        #region RegistStatus

        private string _registStatus;

        public string RegistStatus
        {
            get
            {
                return _registStatus;
            }

            set
            {
                if (_registStatus != value)
                {
                    _registStatus = value;
                    OnPropertyChanged("RegistStatus");
                }
                // Sits outside the equality check, so the hint appears every time, even when the
                // same status repeats.
                UIManager.ShowHintMessage(_registStatus);
            }
        }
        #endregion

        #region SendVerigyCommand

        public ButtonCommand SendVerifyCommand { get; }

        #endregion

        #region SubmitCommand
        public ButtonCommand SubmitCommand { get; }
        #endregion

        #region  SendButtonContent

        private string _sendButtonContent;

        public string SendButtonContent
        {
            get
            {
                return _sendButtonContent;
            }

            set
            {
                if (_sendButtonContent != value)
                {
                    _sendButtonContent = value;
                    OnPropertyChanged("SendButtonContent");
                }
            }
        }
        #endregion

        private readonly ManualResetEvent _closeEvent = new ManualResetEvent(false);

        #region Constructors

        protected RegisterBaseViewModel() : base(string.Empty)
        {
            UIManager = AppManager.Instance.GetManager<IUIManager>();
            RegisterAccountManager = AppManager.Instance.GetManager<IRegisterAccountManager>();
            SendVerifyCommand = new ButtonCommand(OnSendVerifyCode, string.Empty, CanSendVerifyCommanExecuted);
            SendButtonContent = TranslateHelper.Translate("GetVerifyCode");
            // Submit starts disabled and is enabled only by a subclass OnSubmitCommandIsEnable
            // once its fields are filled.
            SubmitCommand = new ButtonCommand(OnRegisterAccount, "", null) { IsEnabled = false, Description = "Register" };
        }

        #endregion


        private async void OnRegisterAccount(object o)
        {
            // Stays ConnectFail if Register throws, so the user still sees a status after the
            // error is logged.
            var status = RegistAccountStatus.ConnectFail;
            try
            {
                status= await Register();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($@"OnRegisterAccount error:{ex}");
            }
            finally
            {
                RegistStatus = status.ToString();
                // Inside finally, after RegistStatus has shown the hint; only RegistSuccessful
                // goes on to notify the manager.
                if (status == RegistAccountStatus.RegistSuccessful)
                {
                    ExecuteAfterRegistSuccess();
                }
            }
        }


        protected virtual void OnSubmitCommandIsEnable()
        {
        }

        private async void OnSendVerifyCode(object o)
        {
            // Same pattern as registration: the default ConnectFail is shown when SendVerifyCode
            // throws.
            var status = RegistAccountStatus.ConnectFail;
            try
            {
                status= await SendVerifyCode();
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($@"OnSendVerifyCode error:{ex}");
            }
            finally
            {
                RegistStatus = status.ToString();
            }
        }

        protected void RegisterPhoneOreEmailChanged()
        {
            // Setting the event makes the countdown loop exit on its next wait, so its task
            // returns the seconds left.
            _closeEvent.Set();
            SendButtonContent = TranslateHelper.Translate("GetVerifyCode");
        }

        protected virtual void OnSendVerifyCodeEnableChange()
        {
        }

        /// <summary>
        /// Disables sending, then awaits the timer; the button is re-enabled only when the
        /// countdown ran to zero.
        /// </summary>
        protected async void CountDownSendButton(int interval =60)
        {
            SendVerifyCommand.IsEnabled = false;
            // Reset must come before the timer starts, or a stale set event would end the loop at
            // once.
            _closeEvent.Reset();
            var leftTime = await CountDownTimer(interval);
            // A nonzero result means RegisterPhoneOreEmailChanged ended the wait early; that path
            // has already restored the label and re-enables sending itself.
            if (leftTime == 0)
            {
                SendVerifyCommand.IsEnabled = true;
                SendButtonContent = TranslateHelper.Translate("GetVerifyCode");
            }
        }

        private Task<int> CountDownTimer(int interval)
        {
            // Runs on a worker task so the one-second waits do not block the caller.
            return Task.Run(()=>
            {
                // WaitOne returns false after each one-second timeout, so the loop ticks once a
                // second until the event is set.
                while (!_closeEvent.WaitOne(TimeSpan.FromSeconds(1)))
                {
                    if (interval > 0)
                    {
                        interval--;
                        // Example with 60: the label counts down from 59, and on the 60th tick it
                        // shows 0.
                        SendButtonContent = string.Format(TranslateHelper.Translate("RetryAfterSeconds"), interval);
                    }
                    else
                    {
                        // Runs on the tick after interval reaches 0, so a full countdown of 60
                        // takes about 61 seconds and returns 0.
                        _closeEvent.Set();
                    }
                }
                return interval;
            });
        }

        protected virtual async Task<RegistAccountStatus> SendVerifyCode()
        {
            // Default for subclasses that do not override it: reports ConnectFail without
            // contacting a server.
            return await Task.Run(() => RegistAccountStatus.ConnectFail);
        }

        protected virtual async Task<RegistAccountStatus> Register()
        {
            // Default for subclasses that do not override it: reports ConnectFail without
            // registering.
            return await Task.Run(() => RegistAccountStatus.ConnectFail);
        }

        private void ExecuteAfterRegistSuccess()
        {
            // Passes the entered account name and password to the manager, which raises the event
            // that closes the page.
            RegisterAccountManager.OnRegisterSuccessful(new CurrentRegisterAccount(AccountName, Password));
        }
        /// <summary>
        /// The checks run in order and the first failure is returned, so an empty account name is
        /// reported before any password problem.
        /// </summary>
        protected RegistAccountStatus ProCheck()
        {          
            if (string.IsNullOrWhiteSpace(_accountName))
            {
                return RegistAccountStatus.AccountIsEmpty;
            }
            // Names longer than 20 characters fail; exactly 20 passes.
            if (_accountName.Length > 20)
            {
                return RegistAccountStatus.AccountLengthExceedsLimit;
            }
            if (string.IsNullOrWhiteSpace(_password))
            {
                return RegistAccountStatus.PasswordIsEmpty;
            }
            // Accepts 6 to 20 characters: "abc" gives PasswordIsInvalid, and "abcdef" passes.
            if (_password.Length<6|| _password.Length>20)
            {
                return RegistAccountStatus.PasswordIsInvalid;
            }
            // Ordinal string comparison, so the confirmation must match the password exactly,
            // including case.
            if (_password!=_confirmPassword)
            {
                return RegistAccountStatus.ConfirmPasswordNotMatch;
            }
            return RegistAccountStatus.RegistInfoIsAvailabe;
        }

        protected void Clear()
        {
            // Each assignment goes through its setter, so the cleared fields raise notifications
            // and re-run OnSubmitCommandIsEnable.
            VerifyCode = string.Empty;
            AccountName = string.Empty;
            Password = string.Empty;
            ConfirmPassword = string.Empty;
        }
    }
}
