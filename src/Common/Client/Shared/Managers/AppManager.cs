/*
 * Holds a single lazily created AppManager that keeps one client manager per interface type, keyed
 * by the generic type used at registration. Start logs the version and can arm a wait event.
 * Initialize then runs platform setup and registers the common managers in a fixed order,
 * interleaved with platform steps. The event is signalled whether or not setup threw, which
 * releases threads blocked in WaitIntialized. Callers resolve managers through GetManager by the
 * same interface type, and DisposeAllManagers tears them down in reverse of the dictionary's
 * enumeration order.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using System.Threading;
using Alsaren.IUS.Common.Client;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Account;
using Alsaren.miviVel.Common.Client.Shared.Managers.Carotid;
using Alsaren.miviVel.Common.Client.Shared.Managers.Carotid.CarotidMeasure;
using Alsaren.miviVel.Common.Client.Shared.Managers.Community;
using Alsaren.miviVel.Common.Client.Shared.Managers.DiagnosisTerm;
using Alsaren.miviVel.Common.Client.Shared.Managers.Guide;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces;
using Alsaren.miviVel.Common.Client.Shared.Managers.Local;
using Alsaren.miviVel.Common.Client.Shared.Managers.LiveUS;
using Alsaren.miviVel.Common.Client.Shared.Managers.Remedical;
using Alsaren.miviVel.Common.Client.Shared.Managers.Report;
using Alsaren.miviVel.Common.Client.Shared.Managers.ReportTemplate;
using Alsaren.miviVel.Common.Client.Shared.Managers.Share;
using Alsaren.miviVel.Common.Client.Shared.Managers.Teaching;
using Alsaren.miviVel.Common.Client.Shared.Managers.Training;
using Alsaren.miviVel.Common.Client.Shared.Managers.miviVelClient;
using Alsaren.miviVel.Common.Client.Shared.Managers.WorkOrder;
using Alsaren.miviVel.Common.Client.Shared.Managers.AfterSales;

namespace Alsaren.miviVel.Common.Client.Shared.Managers
{
    /// <summary>
    /// App 管理類
    /// </summary>
    public class AppManager
    {
        /// <summary>
        /// The key is typeof(T) at the call site, not the instance's runtime type:
        /// RegisterManager&lt;ILoginManager&gt;(new LoginManager()) is found by
        /// GetManager&lt;ILoginManager&gt;() but not by GetManager&lt;LoginManager&gt;().
        /// </summary>
        private readonly Dictionary<Type, IClientManager> _managers = new Dictionary<Type, IClientManager>();

        /// <summary>
        /// Static, so it is shared by every AppManager instance; it becomes true only after the
        /// last step of RegisterCommonManagers finishes, so a registration pass that throws partway
        /// leaves it false.
        /// </summary>
        private static bool _initialized;

        private static AppManager _instance;
        /// <summary>
        /// Created on first access; the same instance is returned afterwards.
        /// </summary>
        public static AppManager Instance => _instance ?? (_instance = new AppManager());

        /// <summary>
        /// Stays null unless Start ran with initializeWaitEvent true, in which case WaitIntialized
        /// returns at once; being a ManualResetEvent, once Initialize sets it every later wait also
        /// returns immediately.
        /// </summary>
        private static ManualResetEvent _initializEvent;

        public static string FenritorFolderName = "Alsaren.MiviVel";
        public static string FenritorFolder { get; internal set; }

        /// <summary>
        /// Start with set the initial data
        /// </summary>
        public void Start(bool hasPermission = true, bool initializeWaitEvent = false)
        {
            // The version comes from the assembly that declares the runtime type of this instance.
            if (hasPermission)
            {
                Logger.WriteLineInfo($"App current version:{GetType().Assembly.GetName().Version}");
            }

            if (initializeWaitEvent)
            {
                // Calling Start again with true replaces the event, so a thread already waiting on
                // the previous one is not released by Initialize.
                _initializEvent = new ManualResetEvent(false);
            }
        }

        /// <summary>
        /// Register manager
        /// </summary>
        public void RegisterManager<T>(T instance) where T : IClientManager
        {
            var type = typeof(T);
            // A second registration for the same type throws and leaves the first instance in
            // place.
            if (_managers.ContainsKey(type))
            {
                throw new DuplicateNameException($"Type {type.Name} already exists.");
            }
            _managers[type] = instance;
            Logger.WriteLineInfo($"AppManager Manager {type.Name} registerd");
        }

        /// <summary>
        /// 加载对应的语言资源
        /// 语言资源必须和程序打开Assembly名字一样,如下:
        /// Alsaren.miviVel.Common.iPad.Common.Languages.en-US.json
        /// </summary>
        internal void LoadLanguageResource()
        {
            // Resource names are built from this assembly's name, e.g. assembly "X" and language
            // "en-US" give "X.Common.Languages.en-US.json"; a language with no such embedded
            // resource is skipped without error.
            var assemblyName = GetType().Assembly.GetName().Name;
            foreach (var supportedLanguage in TranslateHelper.SupportedLanguages)
            {
                var resourceLanguageName = $"{assemblyName}.Common.Languages.{supportedLanguage}.json";
                using (var resTemplateStream = GetType().Assembly.GetManifestResourceStream(resourceLanguageName))
                {
                    if (resTemplateStream != null)
                    {
                        var result = new StreamReader(resTemplateStream).ReadToEnd();
                        TranslateHelper.AddLanguageResource(supportedLanguage, result);
                    }

                }
            }
            TranslateHelper.Translate(string.Empty);
        }

        /// <summary>
        /// Unregister manager
        /// </summary>
        private void UnRegisterManager<T>() where T : IClientManager
        {
            var type = typeof(T);
            if (!_managers.ContainsKey(type))
            {
                throw new DuplicateNameException($"Type {type} does not exists.");
            }
            // The manager is disposed before its entry is removed; a missing type throws the same
            // exception type as a duplicate registration.
            _managers[type].Dispose();
            _managers.Remove(type);
        }

        public void DisposeAllManagers()
        {
            // Enumerable.Reverse buffers the entries first, and each Dispose is wrapped so one
            // failing manager is logged while the rest are still disposed; entries stay in the
            // dictionary afterwards.
            foreach (var valuePair in _managers.Reverse())
            {
                try
                {
                    Logger.WriteLineInfo($"Disposing - {valuePair.Key?.Name}");
                    valuePair.Value.Dispose();
                    Logger.WriteLineInfo($"Disposed - {valuePair.Key?.Name}");
                }
                catch (Exception e)
                {
                    Logger.WriteLineError($"Dispose Manager {valuePair.Key} failed, ex: {e}");
                }
            }
        }

        /// <summary>
        /// Gets an manager
        /// </summary>
        public T GetManager<T>() where T : IClientManager
        {
            var type = typeof(T);
            // A missing registration throws NullReferenceException instead of returning default,
            // so callers must only ask for types registered before the call.
            if (_managers.ContainsKey(type))
            {
                return (T)_managers[type];
            }
            throw new NullReferenceException($"Can not find instance for type{type}");

        }



        public void Initialize(IPlatformManager platformManager)
        {
            // Any exception from platform setup or registration is logged and swallowed, so later
            // steps in the block are skipped but the method still returns normally.
            try
            {
                Logger.WriteLineInfo($"AppManager Initialize begin");

                platformManager.InitializeCommon();

                platformManager.LoadThemesResources();

                RegisterCommonManagers(platformManager);
            }
            catch (Exception e)
            {
                Logger.WriteLineError($"Initialize Error:{e}");
            }
            // Set outside the try so waiters are released even when initialization failed.
            _initializEvent?.Set();
            Logger.WriteLineInfo($"AppManager Initialize end");

            return;
        }

        public void WaitIntialized()
        {
            Logger.WriteLineDebug($"WaitIntialized begin");
            _initializEvent?.WaitOne();

            Logger.WriteLineDebug($"WaitIntialized end");
        }

        public void ClearCacheManager()
        {
            // Only managers that also implement ICacheManager are cleared; the others are left
            // untouched.
            foreach (var valuePair in _managers.Values)
            {
                if (valuePair is ICacheManager cacheManager)
                {
                    cacheManager.ClearCache();
                }
            }
        }

        private void RegisterCommonManagers(IPlatformManager platformManager)
        {
            // A repeated call returns before any registration, so the splash window and page or
            // plugin creators are also not triggered again.
            if (_initialized)
            {
                Logger.WriteLineInfo("Has been Initialized");
                return;
            }

            //PlatformManager
            RegisterManager(platformManager);

            RegisterManager<ILocalDataManager>(new LocalDataManager());

            RegisterManager<ISystemManager>(new SystemManager());

            // Platform calls are interleaved with registrations, so each platform step runs with
            // only the managers registered above it available through GetManager.
            platformManager.ShowSplashWindow();


            RegisterManager<IUIManager>(new UIManager());

            platformManager.RegisterPageCreators();

            RegisterManager<IvCloudClientManager>(new miviVelClientManager());

            RegisterManager<ILoginManager>(new LoginManager());

            RegisterManager<IAccountManager>(new AccountManager());

            RegisterManager<IRegisterAccountManager>(new RegisterAccountManager());

            RegisterManager<IMessageManager>(new MessageManager());

            RegisterManager<IGroupManager>(new GroupManager());

            RegisterManager<IContactsManager>(new ContactsManager());

            RegisterManager<ILiveTalkingManager>(new LiveTalkingManager());

            //LiveUS
            RegisterManager<ILiveUSManager>(new LiveUSManager());
            RegisterManager<IScreenStatusManager>(new ScreenStatusManager());

            //頸動脈
            RegisterManager<ICarotidMeasureManager>(new CarotidMeasureManager());
            RegisterManager<ICarotidManager>(new CarotidManager());

            //檢驗資料
            RegisterManager<IExamRecordManager>(new ExamRecordManager());
            RegisterManager<IExamDataManager>(new ExamDataManager());
            RegisterManager<IDisplayChannelManager>(new DisplayChannelManager());
            RegisterManager<ILocalExamImageManager>(new LocalExamImageManager());


            RegisterManager<IReportTemplateManager>(new ReportTemplateManager());

            RegisterManager<INewReportManager>(new NewReportManager());

            RegisterManager<IShareManager>(new ShareManager());


            //Diagnosis Term
            RegisterManager<IDiagnosisTermManager>(new DiagnosisTermManager(GetSystemTermFilePath, ""));

            //训练
            RegisterManager<ITrainingManager>(new TrainingManager());

            //工单
            RegisterManager<IWorkOrderManager>(new WorkorderManager());

            //远程绘图
            RegisterManager<IDrawManager>(new DrawManager());
            //终端使用指南
            RegisterManager<ITerminalGuideManager>(new TerminalGuideManager());

            //补丁管理
            RegisterManager<IPatchManager>(new PatchManager());

            //远程管理
            RegisterManager<IRemoteManagementManager>(new RemoteManagementManager());

            //教學
            RegisterManager<ITeachingManager>(new TeachingManager());

            // Plugin creators are registered only after every common manager exists; if any
            // earlier registration throws, this call and the flag update are skipped.
            platformManager.RegisterPluginCreators();
            Logger.WriteLineInfo("AppManager RegisterPluginCreators Register end");
            _initialized = true;
        }

        /// <summary>
        /// Looks up IPlatformManager at call time, so it works only after the platform manager is
        /// registered, which RegisterCommonManagers does first; e.g. TermsFolder "T", template "A",
        /// language "en" gives T/A/en.json with the platform's path separator.
        /// </summary>
        private string GetSystemTermFilePath(string selectedTemplateName, string language)
        {
            return Path.Combine(GetManager<IPlatformManager>().TermsFolder, selectedTemplateName,
                $"{language}.json");
        }
    }
}
