/*
 * Drives the login screen. It checks the account name, runs the manager's account login on a
 * worker thread, and turns the outcome into a LoginProccessStatus. The result arrives through the
 * login manager's Login event, to which the view model subscribes in its constructor. It
 * unsubscribes on success or on dispose. Exceptions from the login call itself set Status
 * directly, and the command is disabled while a login is in flight.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Client.ViewModels;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Page;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Common.ViewModels
{
    /// <summary>
    /// The login page: LoginCommand signs the typed account in through the login manager; the page
    /// asks to close once the login succeeds or goes offline, otherwise Status tells why it failed.
    /// The start arguments, when given, are the account name and the password to sign in with.
    /// </summary>
    public class LoginPageViewModel : BasePageViewModel, ILoginPageViewModel
    {
        /// <summary>
        /// From WrongAccount through CanNotDuplicateLogin, these names are matched to LoginStatus
        /// values by name in OnLogin. A renamed member would therefore map to Unknown.
        /// </summary>
        public enum LoginProccessStatus
        {
            None,
            Logining,
            Success,
            Unknown,
            WrongAccount,
            WrongPassword,
            DuplicateLogin,
            ApplyInfoNotConfirm,
            ConnectServerFailed,
            ConnectionTmeout,
            LoginTimeout,
            CanNotDuplicateLogin,
            CommandArgsFormatError
        }

        private readonly ILoginManager _loginManager;
        private readonly IPlatformManager _platformManager;
        private string _accountName;
        private string _password;
        private LoginProccessStatus _status;

        public string AccountName
        {
            get { return _accountName; }
            set
            {
                if (_accountName != value)
                {
                    _accountName = value;
                    OnPropertyChanged(() => AccountName);
                }
            }
        }

        public string Password
        {
            get { return _password; }
            set
            {
                if (_password != value)
                {
                    _password = value;
                    OnPropertyChanged(() => Password);
                }
            }
        }

        /// <summary>
        /// Remembering the password is on unless the user turns it off.
        /// </summary>
        public bool IsRemeberPassword { get; set; } = true;

        public bool IsAutoLogin { get; set; }

        public LoginProccessStatus Status
        {
            get { return _status; }
            // Only this class sets Status, and a change notification is raised only when the value
            // really differs.
            private set
            {
                if (_status != value)
                {
                    _status = value;
                    OnPropertyChanged(() => Status);
                }
            }
        }

        public ButtonCommand LoginCommand { get; }

        public LoginPageViewModel(string[] startArgs = null)
        {
            _loginManager = AppManager.Instance.GetManager<ILoginManager>();
            _platformManager = AppManager.Instance.GetManager<IPlatformManager>();
            // The handler is attached before any login can start, so an outcome raised during a
            // login started from the start arguments is not missed.
            _loginManager.Login += OnLogin;
            LoginCommand = new ButtonCommand(OnExecuteLogin, "Login");

            // Null or empty arguments leave the page waiting for the user. Exactly two arguments
            // start a login at once, and any other count only sets CommandArgsFormatError.
            if (startArgs != null && startArgs.Length > 0)
            {
                if (startArgs.Length == 2)
                {
                    AccountName = startArgs[0];
                    Password = startArgs[1];
                    // The login starts with the account and password just set from the arguments.
                    LoginCommand.Execute(null);
                }
                else
                {
                    Status = LoginProccessStatus.CommandArgsFormatError;
                }
            }
        }

        private async void OnExecuteLogin(object o)
        {
            // A blank account name fails at once without any network call, and the password is not
            // checked here.
            if (string.IsNullOrWhiteSpace(AccountName))
            {
                Status = LoginProccessStatus.WrongAccount;
                return;
            }
            // The command is disabled so a second login cannot start while this one runs, and the
            // finally block turns it back on even after an exception.
            LoginCommand.IsEnabled = false;
            Status = LoginProccessStatus.Logining;
            try
            {
                // The login blocks on the network, so it runs off the main thread; the outcome
                // comes back through the Login event.
                await Task.Run(() => _loginManager.AccountLogin(0, AccountName, Password, _platformManager.LoginSource, IsRemeberPassword, IsAutoLogin));
            }
            catch (ConnectionTimeoutException ex)
            {
                Logger.WriteLineError($"Login failed :{ex}");
                // A connection timeout gets its own status, and every other exception becomes
                // Unknown.
                Status = LoginProccessStatus.ConnectionTmeout;
            }
            catch (Exception ex)
            {
                Logger.WriteLineError($"Login failed :{ex}");
                Status = LoginProccessStatus.Unknown;
            }
            finally
            {
                LoginCommand.IsEnabled = true;
            }
        }

        private void OnLogin(object sender, LoginArgs loginArgs)
        {
            // Working offline counts as a successful login. Unsubscribing before the close request
            // keeps a later event from setting Status or closing again.
            if (loginArgs.IsOffLine || loginArgs.LoginStatus == LoginStatus.Success)
            {
                Status = LoginProccessStatus.Success;
                _loginManager.Login -= OnLogin;
                OnClosedRequest();
                return;
            }
            LoginProccessStatus status;
            // The status is mapped by name. For example, LoginStatus.WrongPassword becomes
            // WrongPassword, and a value whose name has no member here becomes Unknown.
            Status = Enum.TryParse(loginArgs.LoginStatus.ToString(), out status) ? status : LoginProccessStatus.Unknown;
        }

        protected override void DoDispose()
        {
            // This also covers a page closed before any success. Removing a handler that is
            // already gone has no effect.
            _loginManager.Login -= OnLogin;
            base.DoDispose();
        }
    }
}
