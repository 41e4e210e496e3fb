/*
 * Lets the client run without a device: folders are derived from one root folder, settings are
 * read from files, and the dispatcher runs work at once. Shipped settings come from Setting.conf
 * beside the test binaries. User settings live in a file under MiviVelFolder, which is created
 * when the file is first written. Invoke, BeginInvoke, DoModalAction and CheckUpgrade all go
 * through UIInvoke, which a test may replace. Every other helper is null, and every other action
 * does nothing, so code that needs a screen or device gets null or no effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Alsaren.IUS.Common.Setting.Shared.ConfigHelper;
using Alsaren.miviVel.Common.Client.Shared.Common.Enums;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Parameter;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Report.Shared.Interfaces;

namespace miviVel.Tests.Client
{
    /// <summary>
    /// The platform of a headless desktop client (the program's own platform is the Mac app): its
    /// folders under a root folder, the settings file the program ships, the user's settings in a
    /// file of its own, and a dispatcher that runs at once. It has no screens and no devices.
    /// </summary>
    internal class TestPlatformManager : IPlatformManager, IMainDispatcher
    {
        public TestPlatformManager(string rootFolderPath)
        {
            RootFolderPath = rootFolderPath;
            SettingHelper = new ShippedSettings();
            // This must come after RootFolderPath is set, because MiviVelFolder is built from it
            // and Path.Combine throws on null.
            UserCommonSettingHelper = new UserSettings(Path.Combine(MiviVelFolder, "UserCommonSetting.conf"));
        }

        public OSType OSType => OSType.PC;
        public LoginSource LoginSource => LoginSource.PersonalComputer;
        public string ImageResourceFolder => null;
        public string ImageResourceFullFolder => null;
        /// <summary>
        /// For example, the root "/tmp/run" gives "/tmp/run/Alsaren.MiviVel", and every other
        /// folder except AccountIdFolder sits under it.
        /// </summary>
        public string MiviVelFolder => Path.Combine(RootFolderPath, "Alsaren.MiviVel");
        public string RootFolderPath { get; }
        public string TermsFolder => Path.Combine(MiviVelFolder, "DiagnosticTerms", "US");
        public string FontFolder => null;
        public string UserDefinedXmlTermsFolder => Path.Combine(MiviVelFolder, "UserDefined", "DiagnosticTerms", "US");
        /// <summary>
        /// AccountIdFolder is null until someone sets it, and Path.Combine throws on null, so this
        /// must not be read before then.
        /// </summary>
        public string DownloadFileCacheFolder => Path.Combine(AccountIdFolder, "DownloadFileCache");
        public string AccountIdFolder { get; set; }
        public string DefaultReportTemplateFolder { get; set; }
        public bool StatusBarVisible { get; set; }
        /// <summary>
        /// Setting this has no effect.
        /// </summary>
        public bool LockScreenBright { set { } }
        public float Scale => 1;
        /// <summary>
        /// The manager is its own dispatcher, so MainDispatcher calls land in the methods below.
        /// </summary>
        public IMainDispatcher MainDispatcher => this;
        public IDbHelper DbHelper => null;
        public IImageHelper ImageHelper => null;
        public ISettingHelper SettingHelper { get; }
        public IUserSettingHelper UserCommonSettingHelper { get; }
        public IContactsHelper ContactsHelper => null;
        public IDialogHelper DialogHelper => null;
        public IKeyboardHelper KeyboardHelper => null;
        public IQrCodeImageCreator QrCodeImageCreator => null;
        public IPushHelper PushHelper => null;
        public IMediaHelper MediaHelper => null;
        public IAudioPlayHelper AudioPlayHelper => null;
        public ICameraHelper CameraHelper => null;
        public ILivePlayManager LivePlayManager => null;
        public IDeviceManager DeviceManager => null;
        public IAudioPlayer AudioPlayer => null;
        public IReportPreviewImagesGenerater ReportPreviewImagesGenerater => null;
        public IPermissionsHelper PermissionsHelper => null;
        /// <summary>
        /// By default the action runs on the caller's thread before the call returns. A test can
        /// swap in another delegate to change this for all four dispatcher methods.
        /// </summary>
        public Action<Action> UIInvoke { get; set; } = action => action();

        public void Invoke(Action action) => UIInvoke(action);
        /// <summary>
        /// This does not defer: the action has already run when the method returns.
        /// </summary>
        public void BeginInvoke(Action action) => UIInvoke(action);
        /// <summary>
        /// The description and contiueAction are ignored; only the action runs.
        /// </summary>
        public void DoModalAction(Action action, string description = null, Action contiueAction = null) => UIInvoke(action);
        /// <summary>
        /// The description is ignored.
        /// </summary>
        public void CheckUpgrade(Action action, string description = null) => UIInvoke(action);

        public void Share(ShareInfo shareInfo) { }
        public bool IsInstalledApp(string packageName) => false;
        public void InitializeCommon() { }
        public void ShowSplashWindow() { }
        public void LoadThemesResources() { }
        public void RegisterPluginCreators() { }
        public void RegisterPageCreators() { }
        public byte[] GetSystemIcon(SystemIcon systemIcon) => null;
        /// <summary>
        /// An empty list, never null.
        /// </summary>
        public IEnumerable<string> GetStorageDisk() => new string[0];
        public void ApplicationShutdown() { }
        public void ApplicationMoveToBackground() { }
        public void ApplicationRestart() { }
        public LiveDataSourceInfo ConvertLiveDataSourceParameter(object obj) => null;
        public void RegisterAutoStartup(string appName) { }
        public void UnRegisterAutoStartup(string appName) { }
        public void Dispose() { }

        /// <summary>
        /// The settings file the program ships beside its binaries.
        /// </summary>
        private class ShippedSettings : ISettingHelper
        {
            public ISetting Read()
            {
                // The file is read on every call, and File.ReadAllText throws if Setting.conf is
                // not in the output folder.
                var content = File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Setting.conf"));
                // The Id names the file that the sections came from.
                return new SectionParameters { Id = "Setting.conf", Sections = SerializableParameterStruct.AnalysisUserSettingInfo(content) };
            }
        }

        /// <summary>
        /// The user's settings in a file of their own, none until first written.
        /// </summary>
        private class UserSettings : IUserSettingHelper
        {
            private readonly string _path;

            public UserSettings(string path)
            {
                _path = path;
            }

            public ISetting Read()
            {
                if (!File.Exists(_path))
                {
                    // Before the first Write there are no user settings; callers get null, not an
                    // empty setting.
                    return null;
                }
                return new SectionParameters { Id = "UserCommonSetting.conf", Sections = SerializableParameterStruct.AnalysisUserSettingInfo(File.ReadAllText(_path)) };
            }

            public void Write(ISetting param)
            {
                // MiviVelFolder may not exist under a new root yet, so the folder is created
                // first.
                Directory.CreateDirectory(Path.GetDirectoryName(_path));
                // Only a SectionParameters can be written; any other ISetting fails the cast.
                File.WriteAllText(_path, new FormatSerializableParameter().WriteSectionsFormat(((SectionParameters)param).Sections));
            }

            public void Delete()
            {
                // A missing file is not an error for File.Delete, but a missing folder is.
                File.Delete(_path);
            }
        }
    }
}
