/*
 * Starts the Mac app from its splash view. When the view appears it creates the platform manager
 * with callbacks, initializes AppManager, gets the login manager, loads translations, opens the
 * login window and closes the splash. The common setup registers the license, sets the window
 * colour, starts logging and hooks unhandled exceptions. Both the crash handler and the restart
 * callback end by disposing all managers and the log engine.
 */
using System;
using System.IO;
using System.Reflection;
using AppKit;
using Foundation;
using Syncfusion.Licensing;
using miviVel.Mac.Helpers;
using miviVel.Mac.Manager;
using miviVel.Mac.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.IUS.Common;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;


namespace miviVel.Mac.Controller
{
	public partial class SplashViewController : NSViewController
	{
		private ILoginManager _loginManager = null;
		private IPlatformManager _platformManager = null;
		private DefaultLogEngine _logEngine = null;

		#region Constructors

		// Called when created from unmanaged code
		public SplashViewController(IntPtr handle) : base(handle)
		{
		}

		#endregion

		public override void ViewDidAppear()
		{
			base.ViewDidAppear();

			// InitializeCommon is passed as a callback, not called here, so PlatformManager
			// decides when it runs; UIInvoke and BeginUIInvoke give shared code a blocking and a
			// non-blocking way onto the main thread.
			_platformManager = new PlatformManager(this.InitializeCommon, "/Users/Shared", new DbHelper(), new ImageHelper(), new QrCodeImageCreator(),
				this.UIInvoke, this.BeginUIInvoke, this.RestartApp);
			AppManager.Instance.Initialize(_platformManager);

			// Requested only after Initialize, since AppManager is set up by that call.
			_loginManager = AppManager.Instance.GetManager<ILoginManager>();

			this.InitializeLanguage();

			MacHelper.OpenWindow(Helpers.WindowEnum.LoginWindow, this);
			this.View.Window.Close();
		}

		private void InitializeLanguage()
		{
			var supportLanguages = TranslateHelper.SupportedLanguages;
			foreach (var item in supportLanguages)
			{
				// For a language item "English" the resource name becomes
				// miviVel.Mac.Common.Languages.English.json; languages with no embedded resource
				// are skipped.
				var rs = $"miviVel.Mac.Common.Languages.{item}.json";
				using (Stream stream = this.GetType().Assembly.GetManifestResourceStream(rs))
				{
					if (stream != null)
					{
						string result = new StreamReader(stream).ReadToEnd();
						TranslateHelper.AddLanguageResource(item, result);
					}
				}
			}

			// Only the language-code prefix counts: "zh-Hans" maps to Chinese and "pt-BR" to
			// Portuguese, while any other or empty value falls back to English.
			string systemLanguage = NSLocale.PreferredLanguages[0]?.ToLower() ?? string.Empty;
			if (systemLanguage.StartsWith("zh"))
			{
				systemLanguage = "Chinese";
			}
			else if (systemLanguage.StartsWith("pt"))
			{
				systemLanguage = "Portuguese";
			}
			else if (systemLanguage.StartsWith("ro"))
			{
				systemLanguage = "Romanian";
			}
			else
			{
				systemLanguage = "English";
			}
			TranslateHelper.Initialize(systemLanguage);
		}

		private void InitializeCommon()
		{
			SyncfusionLicenseProvider.RegisterLicense(
				"YOUR_SYNCFUSION_LICENSE_KEY");
			this.View.Window.BackgroundColor = NSColor.FromRgb(122, 196, 254);
			// add log
			CommonInitializer.Initialize("/Users/Shared/Alsaren.MiviVel", null);
			// Kept in a field so DisposeAppResource can dispose it later.
			_logEngine = new DefaultLogEngine();
			Logger.RegisterEngine(_logEngine);
			Logger.WriteLineInfo("miviVel.Mac App starting......");
			Logger.WriteLineInfo($"miviVel.Mac App Version:{Assembly.GetExecutingAssembly().GetName().Version}");
			AppDomain.CurrentDomain.UnhandledException += this.OnDomainUnhandledException;
		}

		private async void OnDomainUnhandledException(object sender, UnhandledExceptionEventArgs e)
		{
			// Logged first so the error is recorded even if logoff or disposal fails afterwards.
			Logger.WriteLineError($"DomainUnhandledException happened, detail is :{e.ExceptionObject}");
			await _loginManager?.LogOffAsync(false, false, false);
			this.DisposeAppResource();
		}

		private void UIInvoke(Action action)
		{
			base.InvokeOnMainThread(action);

		}

		private void BeginUIInvoke(Action action)
		{
			base.BeginInvokeOnMainThread(action);
		}

		private void RestartApp()
		{
			// Restart releases resources the same way as the unhandled-exception path.
			this.DisposeAppResource();
		}

		private void DisposeAppResource()
		{
			try
			{
				// Managers are disposed before the log engine, so logging is still available while
				// they shut down; any failure is logged and not rethrown.
				AppManager.Instance.DisposeAllManagers();
				_logEngine?.Dispose();
			}
			catch (Exception ex)
			{
				Logger.WriteLineError($"DisposeAppResource ex {ex}");
			}
		}

		#region Properties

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
		#endregion
	}
}
