/*
 * Drives the macOS login view: when the view appears it styles the controls, installs a key-down
 * monitor, fetches managers from AppManager, subscribes to the login and relogin events, fills the
 * fields from saved account profiles, and may start an automatic login. LoginAsync runs the login
 * on a pool thread and hands it to ILoginManager.AccountLogin. The result comes back through the
 * Login event, where OnLogin either opens the main window and disposes this controller or shows
 * the status in the hint label. Every view access from other threads goes through the platform
 * manager's MainDispatcher. The two checkboxes stay consistent: checking auto-login turns on
 * remember-password, and unchecking remember-password turns off auto-login.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using AppKit;
using Foundation;
using miviVel.Mac.Helpers;
using static Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.LoginPageViewModel;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Network;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Common.ViewModels;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace miviVel.Mac.Controller
{
	public partial class LoginController : NSViewController
	{
		/// <summary>
		/// These managers are fetched in InitData, so they are null until the view first appears;
		/// the AccountName and Password getters return string.Empty while _platformManager is still
		/// null.
		/// </summary>
		private ILoginManager _loginManager;
		private IPlatformManager _platformManager;
		private ILocalDataManager _localDataManager;
		private IUIManager _uiManager;
		private IvCloudClientManager _miviVelClientManager;

		/// <summary>
		/// Backing field for Status; the setter repaints the hint label only when the value
		/// actually changes.
		/// </summary>
		private LoginProccessStatus _loginProccessStatus;

		/// <summary>
		/// Leaf id captured in InitData; LoginAsync blocks a duplicate login only while the
		/// client's current leaf id still equals this one.
		/// </summary>
		string _leafId;
		/// <summary>
		/// Token from AddLocalMonitorForEventsMatchingMask; null means no monitor is installed,
		/// which keeps removal to a single call.
		/// </summary>
		NSObject _keyMonitor;
		public LoginController (IntPtr handle) : base (handle)
		{
		}

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();
			MacHelper.SetLoginWindow(View.Window);
			// InitStyle installs the key monitor and labels the controls before InitData, which
			// may start an auto-login right away.
			InitStyle();
			InitData();
		}

		public override void ViewDidDisappear()
		{
			base.ViewDidDisappear();
			// Dispose also calls RemoveKeyMonitor; its null check makes the second call a no-op.
			RemoveKeyMonitor();
		}

		private void RemoveKeyMonitor()
		{
			if (_keyMonitor != null)
			{
				NSEvent.RemoveMonitor(_keyMonitor);
				_keyMonitor = null;
			}
		}

		void InitStyle()
		{
			LoginButton.WantsLayer = true;
			LoginButton.Layer.CornerRadius = 12;
			LoginButton.Bordered = true;
			LoginButton.Layer.MasksToBounds = true; //MAK CornerRadius work
			LoginButton.Layer.BorderWidth = 1;
			LoginButton.Layer.BorderColor = NSColor.Gray.CGColor;
			AccountNameText.PlaceholderString = TranslateHelper.Translate("Account");
			PasswordText.PlaceholderString = TranslateHelper.Translate("Password");
			CB_AutoLogin.Title = TranslateHelper.Translate("AutoLogin");
			CB_RemeberPassword.Title = TranslateHelper.Translate("RememberPassword");
			ServerButton.Title = TranslateHelper.Translate("Server");
			//註冊鍵盤事件監聽
			if (_keyMonitor == null)
				_keyMonitor = NSEvent.AddLocalMonitorForEventsMatchingMask(NSEventMask.KeyDown, KeyboardEventHandler);
		}

		NSEvent KeyboardEventHandler(NSEvent keyEvent)
		{
			if (keyEvent.KeyCode == 36) { //Enter Code
				LoginButtonOnClick(LoginButton);
			}
			// Returning the event unchanged lets it continue to the focused control; a null return
			// would swallow the key press.
			return keyEvent;
		}

		/// <summary>
		/// Saved profiles that have an account name, newest LoginTime first, as filled by
		/// LoadAccountProfileConfig.
		/// </summary>
		public List<AccountProfile> AccountCandidates { get; private set; }

		public string AccountName
		{
			get
			{
				string tmpStr = string.Empty;
				// tmpStr is returned right after Invoke, so this getter relies on Invoke running
				// the lambda before it returns; LoginAsync reads these values from its pool
				// thread.
				_platformManager?.MainDispatcher.Invoke(() => { tmpStr = AccountNameText?.StringValue; });
				return tmpStr;
			}
			set
			{
				_platformManager?.MainDispatcher.Invoke(() => { AccountNameText.StringValue = value; });
			}
		}
		public string Password {
			get
			{
				string tmpStr = string.Empty;
				_platformManager?.MainDispatcher.Invoke(() => { tmpStr = PasswordText?.StringValue; });
				return tmpStr;
			}
			set
			{
				_platformManager?.MainDispatcher.Invoke(() => { PasswordText.StringValue = value; });
			}
		}

		/// <summary>
		/// 账号正确性检验,用于修改前端界面错误提示
		/// </summary>
		LoginProccessStatus Status
		{
			get { return _loginProccessStatus; }
			set
			{
				// Setting the same status twice does nothing; for example, a second WrongPassword
				// keeps the label exactly as the first left it.
				if(_loginProccessStatus != value)
				{
					_loginProccessStatus = value;
					switch(value)
					{
						case LoginProccessStatus.Unknown:
						case LoginProccessStatus.WrongAccount:
						case LoginProccessStatus.WrongPassword:
						case LoginProccessStatus.ApplyInfoNotConfirm:
						case LoginProccessStatus.ConnectServerFailed:
						case LoginProccessStatus.CommandArgsFormatError:
						case LoginProccessStatus.ConnectionTmeout:
							HintLabel.TextColor = NSColor.Red;
							break;
						case LoginProccessStatus.DuplicateLogin:
							HintLabel.TextColor = NSColor.Yellow;
							break;
						case LoginProccessStatus.Logining:
							HintLabel.TextColor = NSColor.FromRgb(122, 196, 254);
							break;
						case LoginProccessStatus.Success:
							HintLabel.TextColor = NSColor.Green;
							break;
						default:
							break;
					}
					// Success clears the hint; any other status shows its enum name passed through
					// TranslateHelper, e.g. WrongPassword becomes Translate("WrongPassword").
					if(value != LoginProccessStatus.Success)
						HintLabel.StringValue = TranslateHelper.Translate(value.ToString());
					else
						HintLabel.StringValue = string.Empty;
				}
			}
		}

		/// <summary>
		/// Mirrors CB_RemeberPassword; set from the saved profile and from the checkbox handlers,
		/// and passed to AccountLogin.
		/// </summary>
		public bool IsRemeberPassword
		{
			get;
			private set;
		}

		public bool IsAutoLogin
		{
			get;
			private set;
		}

		void InitData()
		{
			_localDataManager = AppManager.Instance.GetManager<ILocalDataManager>();
			// _platformManager must be set before LoadAccountProfileConfig, whose field setters
			// and checkbox updates dispatch through it.
			_platformManager = AppManager.Instance.GetManager<IPlatformManager>();
			AccountCandidates = new List<AccountProfile>();
			_miviVelClientManager = AppManager.Instance.GetManager<IvCloudClientManager>();
			// Both subscriptions are removed again in Dispose.
			_miviVelClientManager.AccountRelogin += OnAccountRelogin;

			_loginManager = AppManager.Instance.GetManager<ILoginManager>();
			_loginManager.Login += OnLogin;
			_uiManager = AppManager.Instance.GetManager<IUIManager>();
			_leafId = _miviVelClientManager.Leaf.Id;
			LoadAccountProfileConfig();
			// TryLogin runs last because it reads the auto-login checkbox and account name that
			// LoadAccountProfileConfig has just filled in.
			TryLogin();
		}

		void OnLogin(object sender, LoginArgs loginArgs)
		{
			Logger.WriteLineInfo("Begin LoginPageViewModel OnLogin ");
			// Offline and successful logins both open the main window instead of showing a
			// hint; the login window stays visible only while the client is not connected.
			if (loginArgs.IsOffLine || loginArgs.LoginStatus == Alsaren.miviVel.Protocol.Infrastructures.LoginStatus.Success) {
				// After the main window opens, Dispose(true) unsubscribes this controller and
				// removes the key monitor, so later Login events no longer reach it.
				_platformManager.MainDispatcher.Invoke(() => {
					MacHelper.OpenWindow(WindowEnum.MainWindow,this); 
					View.Window.IsVisible = !_miviVelClientManager.IsConnected;
					Dispose(true);
				});
			}else {
				_platformManager.MainDispatcher.Invoke(() => {
					// A LoginStatus with no case here leaves Status and the hint label unchanged.
					switch (loginArgs.LoginStatus) {
						case Alsaren.miviVel.Protocol.Infrastructures.LoginStatus.Unknown:
							Status = LoginProccessStatus.Unknown;
							break;
						case Alsaren.miviVel.Protocol.Infrastructures.LoginStatus.WrongAccount:
							Status = LoginProccessStatus.WrongAccount;
							break;
						case Alsaren.miviVel.Protocol.Infrastructures.LoginStatus.WrongPassword:
							Status = LoginProccessStatus.WrongPassword;
							break;
						case Alsaren.miviVel.Protocol.Infrastructures.LoginStatus.DuplicateLogin:
							Status = LoginProccessStatus.DuplicateLogin;
							break;
						case Alsaren.miviVel.Protocol.Infrastructures.LoginStatus.ApplyInfoNotConfirm:
							Status = LoginProccessStatus.ApplyInfoNotConfirm;
							break;
						case Alsaren.miviVel.Protocol.Infrastructures.LoginStatus.ConnectServerFailed:
							Status = LoginProccessStatus.ConnectServerFailed;
							break;
						case Alsaren.miviVel.Protocol.Infrastructures.LoginStatus.ConnectionTmeout:
							Status = LoginProccessStatus.ConnectionTmeout;
							break;
						case Alsaren.miviVel.Protocol.Infrastructures.LoginStatus.LoginTimeout:
							Status = LoginProccessStatus.LoginTimeout;
							break;
					}
				});	
			}
			Logger.WriteLineInfo("End LoginPageViewModel OnLogin ");

		}
		
		void OnAccountRelogin(object sender, EventArgs e)
		{
			// A relogin follows the same rule as startup: it only starts if auto-login is checked
			// and an account name is present.
			TryLogin();
		}

		private void TryLogin()
		{
			// Automatic logins always pass isOffLine = true, which LoginAsync forwards to
			// AccountLogin.
			if (CB_AutoLogin.State == NSCellStateValue.On && !string.IsNullOrWhiteSpace(AccountName)){
				LoginAsync(true);
			}
		}

		/// <summary>
		/// The whole body runs on a pool thread via Task.Run, and UI changes go through
		/// MainDispatcher; the finally block re-enables the button on every path, including the
		/// duplicate-login return and both catch blocks.
		/// </summary>
		async void LoginAsync(bool isOffLine = false)
		{
			try
			{
				await Task.Run(() =>
				{
					_platformManager.MainDispatcher.Invoke(() =>
					{
						Status = LoginProccessStatus.Logining;
						LoginButton.Enabled = false;
					});
					AccountProfile profileOfLastLogin = _localDataManager.ProfileOfLastLogin;
					int processID = 0;

					// The duplicate check applies only to PersonalComputer logins; other sources
					// send process id 0.
					if (_platformManager.LoginSource == LoginSource.PersonalComputer)
					{
						Process currentProcess = Process.GetCurrentProcess();
						processID = currentProcess.Id;
						// Blocked when the last login's saved ProcessId belongs to a running
						// process with this executable's name, the account name matches, and the
						// leaf is unchanged; e.g. saved ProcessId 4321 still running with the same
						// account gives CanNotDuplicateLogin and no AccountLogin call.
						if (profileOfLastLogin != null && Process.GetProcessesByName(currentProcess.ProcessName).FirstOrDefault(x => x.Id == profileOfLastLogin.ProcessId) != null && profileOfLastLogin.AccountName == AccountName && _leafId == _miviVelClientManager.Leaf.Id)
						{
							_platformManager.MainDispatcher.Invoke(() => 
							{
								Status = LoginProccessStatus.CanNotDuplicateLogin;
							});
							return;
						}
					}

					// The outcome is not returned here; it arrives later through the Login event
					// handled by OnLogin.
					_loginManager.AccountLogin(processID, AccountName, Password, _platformManager.LoginSource, IsRemeberPassword, IsAutoLogin, isOffLine);
				});
			}
			catch (ConnectionTimeoutException exception)
			{
				Logger.WriteLineError($"Login failed :{exception}");
				_platformManager.MainDispatcher.Invoke(() => 
				{
					Status = LoginProccessStatus.ConnectionTmeout;
				});
			}
			catch (Exception ex)
			{
				Logger.WriteLineError($"Login failed :{ex}");
				_platformManager.MainDispatcher.Invoke(() => 
				{
					Status = LoginProccessStatus.Unknown;
				});
			}
			finally
			{
				_platformManager.MainDispatcher.Invoke(() => 
				{
					LoginButton.Enabled = true;
				});
			}
		}

		private void LoadAccountProfileConfig()
		{
			AccountProfileItem accountProfileItem = _localDataManager.AccountProfileConfig.AccountProfileItem;
			if (accountProfileItem == null)
				return;
			// OrderByDescending sorts before the loop body runs, so a profile whose LoginTime is
			// MinValue is stamped with the current time but stays at the end; profiles with an
			// empty name are skipped.
			foreach (AccountProfile accountProfile in accountProfileItem.Profiles.OrderByDescending(f => f.LoginTime))
			{
				if (accountProfile.LoginTime == DateTime.MinValue)
				{
					accountProfile.LoginTime = DateTime.Now;
				}

				if (!string.IsNullOrEmpty(accountProfile.AccountName))
				{
					AccountCandidates.Add( accountProfile);
				}
			}
			AccountProfile lastLoginAccount = accountProfileItem.ProfileOfLastLogin;
			if (lastLoginAccount != null)
			{
				// The last login is matched by AccountId among the candidates, so a last-login
				// profile with no account name fills in nothing.
				var accountProfile = AccountCandidates.FirstOrDefault(x => x.AccountId == lastLoginAccount.AccountId);
				if (accountProfile != null)
				{
					AccountName = accountProfile.AccountName;
					Password = accountProfile.AccountPassord;
					IsAutoLogin = accountProfile.AutoLogin;
					_platformManager.MainDispatcher.Invoke(() => 
					{
						CB_AutoLogin.State = IsAutoLogin ? NSCellStateValue.On : NSCellStateValue.Off;
					});
					IsRemeberPassword = accountProfile.IsRememberPassword;
					_platformManager.MainDispatcher.Invoke(() =>
					{
						CB_RemeberPassword.State = IsRemeberPassword ? NSCellStateValue.On : NSCellStateValue.Off;
					});
				}
			}

		}

		protected override void Dispose(bool disposing)
		{
			// This relies on InitData having run, since both managers used below are set there.
			RemoveKeyMonitor();
			_miviVelClientManager.AccountRelogin -= OnAccountRelogin;
			_loginManager.Login -= OnLogin;
			base.Dispose(disposing);
		}

		public override NSObject RepresentedObject
		{
			get
			{
				return base.RepresentedObject;
			}
			set
			{
				base.RepresentedObject = value;
			}
		}

		#region Method -IBAction
		partial void LoginButtonOnClick (NSButton sender)
		{
			// When connected, the login is online. When disconnected, it is offline only if a
			// saved profile matches the typed name and password and has AutoLogin set; otherwise
			// an online attempt is made.
			if (_miviVelClientManager.IsConnected) {
				LoginAsync();
			}else
			{
				var localConfig = _localDataManager.AccountProfileConfig;
				AccountProfile profile = null;
				if (localConfig != null && localConfig.AccountProfileItem != null)
				{
					profile = _localDataManager.AccountProfileConfig.AccountProfileItem.Profiles
						.FirstOrDefault(x => x.AccountName == AccountName && x.AccountPassord == Password && x.AutoLogin);
				}
				
				if (profile != null)
				{
					LoginAsync(true);
				}
				else
				{
					LoginAsync();
				}
			}
		}

		partial void OnAutoLoginClick(NSButton sender)
		{
			// Checking auto-login forces remember-password on; unchecking it leaves
			// remember-password as it was.
			IsAutoLogin = sender.State == NSCellStateValue.On;
			if (IsAutoLogin)
			{
				IsRemeberPassword = true;
				CB_RemeberPassword.State = NSCellStateValue.On;
			}
		}

		partial void OnRemeberPasswordClick(NSButton sender)
		{
			// Unchecking remember-password also clears auto-login; checking it leaves auto-login
			// unchanged.
			IsRemeberPassword = sender.State == NSCellStateValue.On;
			if (!IsRemeberPassword)
			{
				IsAutoLogin = false;
				CB_AutoLogin.State = NSCellStateValue.Off;
			}
		}

		#endregion

	}
}
