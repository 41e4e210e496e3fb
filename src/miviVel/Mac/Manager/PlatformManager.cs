/*
 * Implements the platform services for macOS. The constructor stores the injected database, image,
 * QR code and restart dependencies. It wraps the two UI invoke delegates in a MainDispatcher and
 * creates the setting helpers. It also resolves the report template and image resource folders
 * under the parent of the app's base directory. The user folder paths are recomputed from
 * RootFolderPath and AccountIdFolder on every read. Get-only helpers with no value given here stay
 * null, and many members are no-ops or return fixed values. RegisterPluginCreators and
 * RegisterPageCreators connect this platform to the plugin container and to the UI manager from
 * AppManager.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using miviVel.Mac.Helpers;
using miviVel.Mac.Utilities;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Client.Enums;
using Alsaren.IUS.Common.Client.Interfaces;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Enums;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Report.Shared.Interfaces;
using IoDirectory = System.IO.Directory;
using IoPath = System.IO.Path;
using UiFont = AppKit.NSFont;
using System.Linq;
using System.IO;
using System.Data;

namespace miviVel.Mac.Manager
{
    public class PlatformManager : IPlatformManager
    {
        /// <summary>
        /// Called by InitializeCommon, which throws NullReferenceException if the constructor was
        /// given null.
        /// </summary>
        private readonly Action _initializeCommon;
        private readonly Action _registPageCreators;
        /// <summary>
        /// Called by ApplicationRestart, because the restart itself is done by the code that
        /// created this manager.
        /// </summary>
        private readonly Action _restartApp;
        private readonly Action<bool> _keepScreenWake;
        private IDeviceManager _deviceManager;
        private IMessageConvert _messageConvert;

        public PlatformManager(Action initializeCommon, string rootFolderPath, IDbHelper dbHelper, IImageHelper imageHelper, IQrCodeImageCreator qrCodeImageCreator, Action<Action> uiInvoke,Action<Action> beginUIInvoke, Action restartApp)
        {
            DbHelper = dbHelper;
            ImageHelper = imageHelper;
            _initializeCommon = initializeCommon;
            RootFolderPath = rootFolderPath;
            // Invoke and BeginInvoke on this dispatcher forward to these two delegates. A null
            // delegate makes the matching call do nothing.
            MainDispatcher = new MainDispatcher { UIInvoke = uiInvoke, BeginUIInvoke = beginUIInvoke };
            SettingHelper = new SettingFileHelper();
            UserCommonSettingHelper = new UserCommonSettingFileHelper();
            QrCodeImageCreator = qrCodeImageCreator;
            // Takes the parent of the base directory: if the base directory is the folder Bin
            // inside /x/App, root is /x/App and templates live in
            // /x/App/Resources/ReportTemplates. With no parent, the template properties stay null.
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent?.FullName;
            if (!string.IsNullOrEmpty(root))
            {
                DefaultReportTemplateFolder= IoPath.Combine(root, "Resources", "ReportTemplates");
                DefaultReportTemplatePath = IoPath.Combine(DefaultReportTemplateFolder, "Default.json");
            }
            _restartApp = restartApp;
            // Resolves the images folder from the same parent directory, and
            // ImageResourceFullFolder stays null when there is no parent.
            InitializeResourceFolder();
        }

        #region IPlatformManager

        private void InitializeResourceFolder()
        {
            var root = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory).Parent?.FullName;
            if (!string.IsNullOrEmpty(root))
            {
                ImageResourceFullFolder = IoPath.Combine(root, "Resources", "Images");
            }
        }

        public OSType OSType => Alsaren.miviVel.Common.Client.Shared.Common.Interfaces.OSType.Mac;
        public LoginSource LoginSource => LoginSource.PersonalComputer;
        /// <summary>
        /// A dotted resource name, unlike ImageResourceFullFolder, which is a file system path.
        /// </summary>
        public string ImageResourceFolder => "Resources.Images";
        public string ImageResourceFullFolder { get; private set; }
        /// <summary>
        /// Every per-user folder sits under RootFolderPath, e.g.
        /// &lt;root&gt;/Alsaren.MiviVel/DiagnosticTerms/US.
        /// </summary>
        public string MiviVelFolder => IoPath.Combine(RootFolderPath, "Alsaren.MiviVel");
        public string TermsFolder => IoPath.Combine(MiviVelFolder, "DiagnosticTerms", "US");
        public string UserDefinedXmlTermsFolder => IoPath.Combine(MiviVelFolder, "UserDefined", "DiagnosticTerms", "US");
        /// <summary>
        /// AccountIdFolder must be set first, because Path.Combine throws ArgumentNullException on
        /// a null part.
        /// </summary>
        public string DownloadFileCacheFolder => IoPath.Combine(AccountIdFolder, "DownloadFileCache");
        /// <summary>
        /// Not set here, so it stays null until the account's folder is assigned from outside.
        /// </summary>
        public string AccountIdFolder { get; set; }
        public string DefaultReportTemplatePath { get; set; }
        public string DefaultReportTemplateFolder { get; set; }
        public bool StatusBarVisible { get; set; }
        public string RootFolderPath { get; }
        /// <summary>
        /// The scale is fixed at 1, so sizes pass through unscaled.
        /// </summary>
        public float Scale => 1;
        public IMainDispatcher MainDispatcher { get; }
        public IDbHelper DbHelper { get; }
        public IImageHelper ImageHelper { get; }
        public ISettingHelper SettingHelper { get; }

        public IUserSettingHelper UserCommonSettingHelper { get; }
        /// <summary>
        /// This and the other get-only helpers up to CameraHelper, as well as FontFolder, get no
        /// value here and so are null.
        /// </summary>
        public IContactsHelper ContactsHelper { get; }
        public IDialogHelper DialogHelper { get; }
        public IKeyboardHelper KeyboardHelper { get; }
        public IQrCodeImageCreator QrCodeImageCreator { get; }
        public IPushHelper PushHelper { get; }
        public IMediaHelper MediaHelper { get; }
        public ILivePlayManager LivePlayManager { get; }
        public IDeviceManager DeviceManager { get; }
        public IAudioPlayer AudioPlayer { get; }
        public IReportPreviewImagesGenerater ReportPreviewImagesGenerater { get; }
        public IPermissionsHelper PermissionsHelper { get; }
        public bool LockScreenBright { get; set; }
        public string FontFolder { get; }
        public IAudioPlayHelper AudioPlayHelper { get; }
        public ICameraHelper CameraHelper { get; }

        public void InitializeCommon()
        {
            _initializeCommon();
        }

        public void ShowSplashWindow()
        {
        }

        public void LoadThemesResources()
        {
        }

        public void RegisterPluginCreators()
        {
            // The lambda builds a new RemedicalPlugin each time the container calls it.
            ClientPluginContainer.RegisterClientPluginCreator(PluginType.Remedical, () => new RemedicalPlugin());
        }

        public void RegisterPageCreators()
        {
            var manager = AppManager.Instance.GetManager<IUIManager>();
            // Needs IUIManager to be available from AppManager, so this must run after the
            // managers are set up.
            manager.RegisterMessageBoxCreator(CreateMessageBoxWindow);
            manager.RegisterHintMessageIndicatorCreator(() => new HintMessageIndicator());
        }

        private IMessageBox CreateMessageBoxWindow(string title, string message, MessageBoxButtonEnum messageBoxButtonEnum, IPage owner, string negativeText, string positiveText)
        {
            // Returns null for every request, so callers receive no message box object.
            return null;
        }

        /// <summary>
        /// Goes through SystemIconContainer, which throws for any icon its Initialize did not
        /// register.
        /// </summary>
        public byte[] GetSystemIcon(SystemIcon systemIcon)
            => SystemIconContainer.CreateIcon(systemIcon);

        #endregion

        /// <summary>
        /// Yields the root names of fixed drives that report ready; removable drives, network
        /// drives and unmounted drives are left out.
        /// </summary>
        public IEnumerable<string> GetStorageDisk() => DriveInfo.GetDrives().Where(m => m.IsReady && m.DriveType == System.IO.DriveType.Fixed).Select(m => m.Name);
        public void ApplicationShutdown()
        {
        }

        public void ApplicationRestart()
        {
            _restartApp();
        }

        public void ApplicationMoveToBackground()
        {
        }

        public LiveDataSourceInfo ConvertLiveDataSourceParameter(object obj)
        {
            return null;
        }

        public void RegisterAutoStartup(string appName)
        {
        }

        public void UnRegisterAutoStartup(string appName)
        {
        }

        public void Dispose()
        {
        }

        public void Share(ShareInfo shareInfo)
        {
        }


        /// <summary>
        /// Reports false for every package name.
        /// </summary>
        public bool IsInstalledApp(string packageName) => false;
    }
}
