/*
 * Holds the shared state and flow of a password-recovery tab: the verify code, the password
 * fields, a status string, and a send button that counts down before it can be pressed again.
 * Derived tabs decide when sending is allowed, may enable submit from OnSubmitCommandIsEnable, and
 * override SendVerifyCode and RecoverPassword. The command handlers here call those methods, log
 * any failure and publish the resulting status. A successful recovery is passed on to the
 * register-account manager.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Protocol.Messages.RegisterAccount;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.RecoverPassword
{
    internal abstract class RecoverPasswordBaseViewModel : TabItemViewModel
    {
        #region Protected Property

        protected readonly IRegisterAccountManager RegisterAccountManager;

        #endregion

        #region  Private Member

        private String _verifyCode;

        private String _password;

        private String _confirmPassword;

        private String _recoverStatus;

        private String _sendButtonContent;

        private bool _sendVerifyCodeEnable;

        /// <summary>
        /// The event starts unsignalled. The countdown loop polls it once a second and stops as
        /// soon as it is set.
        /// </summary>
        private readonly ManualResetEvent _closeEvent = new ManualResetEvent(false);

        private bool _isForeign;

        #endregion

        #region Constructor

         protected RecoverPasswordBaseViewModel()
            : base(string.Empty)
        {
            RegisterAccountManager = AppManager.Instance.GetManager<IRegisterAccountManager>();
            // The derived class decides whether sending is allowed, through
            // CanSendVerifyCommanExecuted.
            SendVerifyCommand = new ButtonCommand(OnSendVerifyCode, string.Empty, CanSendVerifyCommanExecuted);
            SendButtonContent = TranslateHelper.Translate("GetVerifyCode");
            // Submit starts disabled, so a derived class has to enable it.
            SubmitCommand = new ButtonCommand(OnRecoverPassword, "", null)
            {
                IsEnabled = false,
                Description = "Commit"
            };
        }

        #endregion

        #region Public Properties

        public bool IsForeign
        {
            get { return _isForeign; }
            set
            {
                if (_isForeign != value)
                {
                    _isForeign = value;
                    OnPropertyChanged(() => IsForeign);
                }
            }
        }

        public String Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged(() => Password);
                    OnSubmitCommandIsEnable();
                }
            }
        }

        public String ConfirmPassword
        {
            get { return _confirmPassword; }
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

        public String VerifyCode
        {
            get { return _verifyCode; }
            set
            {
                if (_verifyCode != value)
                {
                    _verifyCode = value;
                    OnPropertyChanged(() => VerifyCode);
                    OnSubmitCommandIsEnable();
                }
            }
        }

        public String RecoverStatus
        {
            get { return _recoverStatus; }
            set
            {
                if (_recoverStatus != value)
                {
                    _recoverStatus = value;
                    OnPropertyChanged(() => RecoverStatus);
                }
            }
        }

        public String SendButtonContent
        {
            get { return _sendButtonContent; }
            set
            {
                if (_sendButtonContent != value)
                {
                    _sendButtonContent = value;
                    OnPropertyChanged("SendButtonContent");
                }
            }
        }

        public bool SendVerifyCodeEnable
        {
            get { return _sendVerifyCodeEnable; }
            set
            {
                if (_sendVerifyCodeEnable != value)
                {
                    _sendVerifyCodeEnable = value;
                    OnPropertyChanged("SendVerifyCodeEnable");
                }
            }
        }

        public ButtonCommand SendVerifyCommand { get; private set; }

        public ButtonCommand SubmitCommand { get; private set; }

        #endregion

        #region Protected Methods

        protected abstract bool CanSendVerifyCommanExecuted(object arg);

        /// <summary>
        /// The base body is empty. It runs after each change to Password, ConfirmPassword or
        /// VerifyCode, so an override can re-evaluate SubmitCommand.IsEnabled there.
        /// </summary>
        protected virtual void OnSubmitCommandIsEnable()
        {
        }

        protected virtual void OnSendVerifyCodeEnableChange()
        {
        }

        private async void OnSendVerifyCode(object o)
        {
            // ConnectFail is the fallback: if SendVerifyCode throws, the error is logged and the
            // finally block still publishes ConnectFail as RecoverStatus.
            var status = RecoverPasswordStatus.ConnectFail;
              
            try
            {
                status = await SendVerifyCode();
            }
            catch (Exception exception)
            {
                Logger.WriteLineError(String.Format("OnSendVerifyCode error:{0}", exception));
            }
            finally
            {
                // RecoverStatus receives the enum member's name, for example "ConnectFail".
                RecoverStatus = status.ToString();
            }
        }

        private async void OnRecoverPassword(object o)
        {
            var status = RecoverPasswordStatus.ConnectFail;

            try
            {
                status = await RecoverPassword();
                // Only a RecoverPasswordSuccessful status reaches the manager. Any other status is
                // just published to RecoverStatus.
                if (status == RecoverPasswordStatus.RecoverPasswordSuccessful)
                {
                    ExecuteAfterRecoverPasswordSuccess();
                }
            }
            catch (Exception exception)
            {
                Logger.WriteLineError(String.Format("OnRegisterAccount error:{0}", exception));
            }
            finally
            {
                RecoverStatus = status.ToString();
            }
        }

        protected virtual async Task<RecoverPasswordStatus> SendVerifyCode()
        {
            return await new Task<RecoverPasswordStatus>(() => RecoverPasswordStatus.ConnectFail);
        }

        protected virtual async Task<RecoverPasswordStatus> RecoverPassword()
        {
            return await new Task<RecoverPasswordStatus>(() => RecoverPasswordStatus.ConnectFail);
        }

        protected async void CountDownSendButton(int interval = 60)
        {
            // The command is disabled and the event reset first, so a new countdown starts cleanly
            // after an earlier one has set the event.
            SendVerifyCommand.IsEnabled = false;
            _closeEvent.Reset();
            // The timer returns 0 when it runs to the end, and only then is the button re-enabled
            // and its text restored. A negative interval, such as -5, sets the event on the first
            // tick, returns -5 and leaves the button disabled.
            int intervalLenth = await CountDownTimer(interval);
            if (intervalLenth == 0)
            {
                SendVerifyCommand.IsEnabled = true;
                SendButtonContent = TranslateHelper.Translate("GetVerifyCode");
            }
        }

        private Task<int> CountDownTimer(int interval)
        {
            return Task.Run(() =>
                {
                    // Each pass waits up to one second for the event. With interval 60, 60 ticks
                    // count down from 59 to 0 and update the text, one more tick sets the event,
                    // and the next wait returns at once, so the task ends after about 61 seconds
                    // with 0.
                    while (!_closeEvent.WaitOne(TimeSpan.FromSeconds(1)))
                    {
                        if (interval > 0)
                        {
                            interval -= 1;
                            // The translated template receives the remaining seconds as its
                            // argument. This setter runs on the thread-pool thread started by
                            // Task.Run.
                            SendButtonContent = String.Format(TranslateHelper.Translate("RetryAfterSeconds"), interval);
                        }
                        else
                        {
                            _closeEvent.Set();
                        }
                    }
                    return interval;
                });
        }

        /// <summary>
        /// The checks run in order and return the first failure: a blank password, then a length
        /// outside 6 to 20 inclusive, then a mismatch with ConfirmPassword. For example, "abc"
        /// gives PasswordIsInvalid even if the confirmation differs, and a 7-character password
        /// with a different confirmation gives ConfirmPasswordNotMatch. The verify code is not
        /// checked here.
        /// </summary>
        protected RecoverPasswordStatus ProCheck()
        {
            if (string.IsNullOrWhiteSpace(_password))
            {
                return RecoverPasswordStatus.PasswordIsEmpty;
            }
            if (_password.Length < 6 || _password.Length > 20)
            {
                return RecoverPasswordStatus.PasswordIsInvalid;
            }
            if (_password != _confirmPassword)
            {
                return RecoverPasswordStatus.ConfirmPasswordNotMatch;
            }
            return RecoverPasswordStatus.Available;
        }

        private void ExecuteAfterRecoverPasswordSuccess()
        {
            RegisterAccountManager.OnRecoverPasswordSuccessful();
        }

        protected void Clear()
        {
            // Each reset goes through its setter, so it raises its property change and reruns
            // OnSubmitCommandIsEnable.
            VerifyCode = string.Empty;
            Password = string.Empty;
            ConfirmPassword = string.Empty;
        }

        #endregion
    }
}
