/*
 * Declares the contracts and enums that the client shares across several namespaces. They cover
 * read-only lists, configuration writing, network factories, the local database, devices, dialogs,
 * images, keyboard, live video, dispatching and account operations. Every member is declared
 * without a body, so all behaviour comes from the types that implement these interfaces.
 * IPlatformManager is the hub: it exposes each platform helper as a get-only property, along with
 * folder paths and application lifecycle calls. Most enums use implicit numbering, so their values
 * follow declaration order and inserting a member renumbers every member after it.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace Alsaren.IUS.Common
{
    /// <summary>
    /// Read-only view of a list. It offers positional access, Count, IsEmpty, Contains and IndexOf
    /// but no member that adds or removes items. It can be enumerated through both the generic and
    /// the non-generic IEnumerable.
    /// </summary>
    public interface INotificationList<T> : IEnumerable<T>, System.Collections.IEnumerable
    {
        int Count { get; }

        T this[int index] { get; }

        bool IsEmpty { get; }

        bool Contains(T item);

        int IndexOf(T item);
    }
}
namespace Alsaren.IUS.Common.Args
{
    /// <summary>
    /// Handler shape for collection changes: a sender plus CollectionChangedArgs of the same
    /// element type T. The device events further down use
    /// EventHandler&lt;CollectionChangedArgs&lt;...&gt;&gt; instead of this delegate.
    /// </summary>
    public delegate void CollectionChangedEventHandler<T>(object sender, CollectionChangedArgs<T> e);
}
namespace Alsaren.IUS.Common.Configuration
{
    /// <summary>
    /// Writes configuration. SetValue is generic over the value type, and both Save overloads write
    /// to a Stream the caller supplies, one of them with an explicit sequence of ConfigSection
    /// objects.
    /// </summary>
    public interface IConfigUpdater
    {
        void SetValue<T>(string section, string key, T value);

        void Save(Stream stream);

        void Save(Stream stream, IEnumerable<ConfigSection> sections);
    }

    /// <summary>
    /// Untranslated is 0, so it is also the value of an unset TranslateState field.
    /// </summary>
    public enum TranslateState
    {
        Untranslated,
        Translated
    }
}
namespace Alsaren.IUS.Common.Interfaces
{
    public interface IStorage
    {
        string Id { get; }
    }
}
namespace Alsaren.IUS.Common.Log
{
    /// <summary>
    /// The only member is Normal, which is 0, so default(LogServiceType) equals Normal.
    /// </summary>
    public enum LogServiceType
    {
        Normal
    }
}
namespace Alsaren.IUS.Common.Network.Channels
{
    /// <summary>
    /// Internal factory that hands out IChannelProxy instances. It extends IDisposable, so a holder
    /// can release it in a using block.
    /// </summary>
    internal interface IChannelFactory : System.IDisposable
    {
        IChannelProxy GetChannel();
    }
}
namespace Alsaren.IUS.Common.Network.Leaf
{
    public enum ChannelType
    {
        Input,
        Output
    }

    /// <summary>
    /// Single is 0 and None is 2, so an unset LeafMode reads as Single, not None.
    /// </summary>
    public enum LeafMode
    {
        Single,
        Dual,
        None
    }
}
namespace Alsaren.IUS.Common.Network.Tcp
{
    /// <summary>
    /// Pairs the CreateTcp factory method with two read-only facts beside it: HasValidIpAddress and
    /// Url.
    /// </summary>
    public interface ITcpCreator
    {
        ITcp CreateTcp();

        bool HasValidIpAddress { get; }

        string Url { get; }
    }
}
namespace Alsaren.IUS.Common.Utilities
{
    /// <summary>
    /// Mutable value type with four public uint fields. Assignment copies all four fields, so
    /// changing a copy leaves the original untouched.
    /// </summary>
    internal struct ABCDStruct
    {
        public uint A;

        public uint B;

        public uint C;

        public uint D;
    }

    /// <summary>
    /// By declaration order Chinese is 0, English is 1 and Romania is 2.
    /// </summary>
    public enum LanguageEnum
    {
        Chinese,
        English,
        Romania
    }
}
namespace Alsaren.IUS.Common.Utilities.Executors
{
    /// <summary>
    /// Holds a single read-only Id string. IStorage has the same shape but is a separate interface,
    /// so a type must declare each one it implements.
    /// </summary>
    public interface IIdContext
    {
        string Id { get; }
    }
}
namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// Local database contract. Query is constrained to ILocalDbStorage, while Store, Delete, Get
    /// and GetMany require Alsaren.IUS.Common.Interfaces.IStorage, so a model type needs whichever
    /// interface the call it is used with demands. Query and Execute take a query string with
    /// params arguments, and Execute returns an int.
    /// </summary>
    public interface IDbHelper : IDisposable
    {
        void OnInitialize(string dbPath);

        void CreateTable<T>();

        List<T> Query<T>(string query, params object[] args) where T : class, ILocalDbStorage;

        int Execute(string query, params object[] args);

        void Store<T>(T model) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        void StoreMany<T>(IList<T> models) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        void Delete<T>(string id) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        void Delete<T>(T model) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        /// <summary>
        /// Deletion comes in four shapes: by one id, by model, by a set of ids, and by a predicate
        /// expression, which is declared last.
        /// </summary>
        void DeleteMany<T>(IEnumerable<string> ids) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        /// <summary>
        /// The predicate is an Expression&lt;Func&lt;T, bool&gt;&gt;, so an implementation receives
        /// it as an expression tree it can inspect, not only a delegate to call.
        /// </summary>
        T Get<T>(System.Linq.Expressions.Expression<Func<T, bool>> func) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        T Get<T>(string id) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        IEnumerable<T> GetMany<T>(System.Linq.Expressions.Expression<Func<T, bool>> func) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        /// <summary>
        /// Paging overload that selects count items starting at startIndex.
        /// </summary>
        IEnumerable<T> GetMany<T>(int startIndex, int count) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        IEnumerable<T> GetAll<T>() where T : class, Alsaren.IUS.Common.Interfaces.IStorage;

        void Delete<T>(System.Linq.Expressions.Expression<Func<T, bool>> func) where T : class, Alsaren.IUS.Common.Interfaces.IStorage;
    }

    /// <summary>
    /// Holds separate lists of microphones, speakers and cameras, with one change event per list.
    /// Mic and speaker entries share the AudioDeviceInfo type, while cameras use ICameraDeviceInfo.
    /// </summary>
    public interface IDeviceManager : IDisposable
    {
        event EventHandler<Alsaren.IUS.Common.Args.CollectionChangedArgs<Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Models.AudioDeviceInfo>> MicCollectionChanged;

        event EventHandler<Alsaren.IUS.Common.Args.CollectionChangedArgs<Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Models.AudioDeviceInfo>> SpeakerCollectionChanged;

        event EventHandler<Alsaren.IUS.Common.Args.CollectionChangedArgs<ICameraDeviceInfo>> CameraCollectionChanged;

        IList<Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Models.AudioDeviceInfo> MicDevices { get; }

        IList<Alsaren.miviVel.Common.Client.Shared.Plugins.Training.Models.AudioDeviceInfo> SpeakerDevices { get; }

        IList<ICameraDeviceInfo> CameraDevices { get; }

        /// <summary>
        /// Unlike the device lists, this flag has a setter, so callers can switch mic testing on or
        /// off directly.
        /// </summary>
        bool IsMicTesting { get; set; }

        void UpdateTrainingDevices();

        void UpdateLiveTalkingDevices();

        void RefreshAudioDevices(bool refreshTrainingDevice);

        void RefreshVideoDevices();

        void StopPlayMic();

        void StartPlayMic(Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.MicPlaySource micPlaySource);
    }

    public interface IDialogHelper
    {
        /// <summary>
        /// Async prompt that returns a MessageBoxResult. The button set defaults to
        /// MessageBoxButtonEnum.Ok, and both custom button texts are optional.
        /// </summary>
        System.Threading.Tasks.Task<Alsaren.IUS.Common.Client.Enums.MessageBoxResult> AlterMessage(string message, string title, Alsaren.IUS.Common.Client.Enums.MessageBoxButtonEnum messageBoxButtonEnum = Alsaren.IUS.Common.Client.Enums.MessageBoxButtonEnum.Ok, string negativeText = "", string positiveText = "");
    }

    /// <summary>
    /// Filter with a settable Keyword and a Reset method. InternalExecuted is a plain EventHandler
    /// without a typed payload.
    /// </summary>
    public interface IFilter
    {
        event EventHandler InternalExecuted;

        string Keyword { get; set; }

        void Reset();
    }

    public interface IFilterOption
    {
        string Id { get; }

        bool IsSelected { get; set; }

        string Description { get; }
    }
}
namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// Internal gallery page contract that combines the page, view-model and IDisposable roles.
    /// SelectedImagePaths has no setter but is a List&lt;string&gt;, so holders can still add or
    /// remove paths through the returned list.
    /// </summary>
    internal interface IGalleryPageViewModel : Alsaren.IUS.Common.Client.Interfaces.IPageViewModel, Alsaren.IUS.Common.Client.Interfaces.IViewModel, IDisposable
    {
        Alsaren.IUS.Common.Client.ViewModels.ButtonCommand OkCommand { get; }

        List<string> SelectedImagePaths { get; }

        bool IsMultiPick { get; }
    }

    /// <summary>
    /// Image utilities that work on raw byte arrays and file paths. The two CreateImageThumbnail
    /// overloads differ in output: one returns the thumbnail bytes, the other takes
    /// previewImagePath and returns nothing. CompressImage's isAlbum defaults to false.
    /// </summary>
    public interface IImageHelper : IDisposable
    {
        bool StoreImageToLocal(byte[] image, string path = "");

        byte[] LoadGalleryImage(string imagePath);

        byte[] CreateImageThumbnail(string imagePath, int width, int height, bool keepAspectRatio);

        void CreateImageThumbnail(string imagePath, string previewImagePath, int width, int height, bool keepAspectRatio);

        byte[] CompressImage(string imagePath, int quality, int maxWidth, int maxHeight, bool isAlbum = false);
    }

    public interface IKeyboardHelper
    {
        /// <summary>
        /// The event payload is the keyboard height as a double. NotifyKeyBoardHeightChanged takes
        /// a double of the same meaning.
        /// </summary>
        event EventHandler<double> KeyBoardHeightChanged;

        void HideKeyboard();

        void ShowKeyboard();

        void SetInputMode(SoftInputMode mode);

        void NotifyKeyBoardHeightChanged(double keyboardHeight);
    }

    /// <summary>
    /// Adds paging to IFilter: StartIndex is settable while Count is read-only.
    /// </summary>
    public interface ILimitCountFilter : IFilter
    {
        int StartIndex { get; set; }

        int Count { get; }
    }

    public interface ILineViewModel
    {
        int ColumnNums { get; set; }

        void Initialize(IEnumerable<object> models);
    }

    public interface ILivePlayManager
    {
        /// <summary>
        /// Returns the player and also takes a callback whose argument is an untyped object for the
        /// created view.
        /// </summary>
        ILiveVideoPlayer ApplyPlayer(string liveVideoUrl, Action<object> liveViewCreatedCallBack);
    }

    /// <summary>
    /// Push-side stream contract. AddImageData receives each frame as an untyped object with width,
    /// height and bytesPerRow, so the buffer's actual type is left to the implementing platform.
    /// </summary>
    public interface ILivePusher : IDisposable
    {
        event EventHandler<Alsaren.miviVel.Common.Client.Shared.Managers.Training.VideoFrameData> PreviewImageReceived;

        event EventHandler<Alsaren.miviVel.Common.Client.Shared.Managers.Training.LiveStatusData> StatusChanged;

        bool EnablePreview { get; set; }

        bool IsMute { get; set; }

        void Start();

        void AddImageData(object buffer, int width, int height, int bytesPerRow);
    }

    /// <summary>
    /// Playback contract. SetPublisher links a player to an ILivePusher, and both player and pusher
    /// raise StatusChanged with LiveStatusData.
    /// </summary>
    public interface ILiveVideoPlayer : IDisposable
    {
        Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.ScreenStatus Orientation { get; set; }

        PlayType PlayType { get; set; }

        bool IsMute { get; set; }

        event EventHandler<Alsaren.miviVel.Common.Client.Shared.Managers.Training.LiveStatusData> StatusChanged;

        event EventHandler<Alsaren.miviVel.Common.Client.Shared.Managers.Training.VideoFrameData> VideoFrameReceived;

        int Buffer { get; set; }

        void Play();

        void Stop();

        void SwitchUrl(string url);

        /// <summary>
        /// Recording settings: a directory, an int maxFileSize, a file prefix and the
        /// attachDateTime flag.
        /// </summary>
        void SetRecordParameter(string recordingDirectory, int maxFileSize, string filePrefix, bool attachDateTime);

        void SetPublisher(ILivePusher pusher);
    }

    /// <summary>
    /// View-model for one live video. Dispose is declared here as a plain method and the interface
    /// does not extend IDisposable, so a using statement cannot take an ILiveVideoViewModel
    /// directly.
    /// </summary>
    internal interface ILiveVideoViewModel
    {
        event EventHandler<Alsaren.miviVel.Common.Client.Shared.Managers.Training.LiveStatus> VideoStatusChanged;

        event EventHandler VideoClosed;

        event EventHandler<Alsaren.miviVel.Common.Client.Shared.Managers.Training.VideoFrameData> PreviewImageReceived;

        Alsaren.miviVel.Common.Client.Shared.Managers.Training.LiveStatus VideoStatus { get; set; }

        string LiveUrl { get; set; }

        bool IsBusy { get; set; }

        bool IsMainScreen { get; set; }

        bool IsFullScreen { get; set; }

        string ErrorText { get; set; }

        void CloseVideoPlayer();

        void Dispose();

        /// <summary>
        /// isShowRetry defaults to false, so callers that omit it pass only the text.
        /// </summary>
        void SetErrorText(string errorText, bool isShowRetry = false);
    }

    /// <summary>
    /// UIInvoke is a settable Action&lt;Action&gt;, so the invoker can be replaced at run time.
    /// Invoke and BeginInvoke take a plain Action. For DoModalAction, description and contiueAction
    /// default to null.
    /// </summary>
    public interface IMainDispatcher
    {
        Action<Action> UIInvoke { get; set; }

        void Invoke(Action action);

        void BeginInvoke(Action action);

        void DoModalAction(Action action, string description = null, Action contiueAction = null);

        void CheckUpgrade(Action action, string description = null);
    }

    public interface IMediaHelper
    {
        bool Playing { get; set; }

        void PlaySound();

        void StopSound();
    }

    public interface IMessageConvert
    {
        void StartPipe(int pid, string accountName, string accountId);

        /// <summary>
        /// ConvertToBytes and ConvertToMessage convert between RmControlMessage and byte[] in
        /// opposite directions. StartPipe takes a process id plus an account name and id.
        /// </summary>
        byte[] ConvertToBytes(Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.RemoteControl.RmControlMessage message);

        Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales.RemoteControl.RmControlMessage ConvertToMessage(byte[] buffer);

        Alsaren.miviVel.Common.Client.Shared.Plugins.AfterSales.ViewModels.ApiInfoViewModel GetViewModelFromEvert(object obj);
    }

    /// <summary>
    /// Platform hub that extends IClientManager and IDisposable. It gathers the helpers declared
    /// above behind get-only properties, so code obtains a database, image, dialog or device helper
    /// through one object.
    /// </summary>
    public interface IPlatformManager : Alsaren.IUS.Common.Client.IClientManager, IDisposable
    {
        OSType OSType { get; }

        Alsaren.miviVel.Protocol.Infrastructures.LoginSource LoginSource { get; }

        string ImageResourceFolder { get; }

        string ImageResourceFullFolder { get; }

        string MiviVelFolder { get; }

        string RootFolderPath { get; }

        string TermsFolder { get; }

        string FontFolder { get; }

        string UserDefinedXmlTermsFolder { get; }

        string DownloadFileCacheFolder { get; }

        /// <summary>
        /// AccountIdFolder and DefaultReportTemplateFolder are the only folder properties with a
        /// setter; every other folder path is get-only.
        /// </summary>
        string AccountIdFolder { get; set; }

        string DefaultReportTemplateFolder { get; set; }

        bool StatusBarVisible { get; set; }

        /// <summary>
        /// Set-only: callers can assign LockScreenBright but cannot read it back through this
        /// interface.
        /// </summary>
        bool LockScreenBright { set; }

        float Scale { get; }

        IMainDispatcher MainDispatcher { get; }

        IDbHelper DbHelper { get; }

        IImageHelper ImageHelper { get; }

        ISettingHelper SettingHelper { get; }

        /// <summary>
        /// Typed as IUserSettingHelper, so unlike SettingHelper it also offers Write and Delete.
        /// </summary>
        IUserSettingHelper UserCommonSettingHelper { get; }

        IContactsHelper ContactsHelper { get; }

        IDialogHelper DialogHelper { get; }

        IKeyboardHelper KeyboardHelper { get; }

        IQrCodeImageCreator QrCodeImageCreator { get; }

        IPushHelper PushHelper { get; }

        IMediaHelper MediaHelper { get; }

        IAudioPlayHelper AudioPlayHelper { get; }

        ICameraHelper CameraHelper { get; }

        ILivePlayManager LivePlayManager { get; }

        IDeviceManager DeviceManager { get; }

        IAudioPlayer AudioPlayer { get; }

        Alsaren.miviVel.Report.Shared.Interfaces.IReportPreviewImagesGenerater ReportPreviewImagesGenerater { get; }

        Alsaren.miviVel.Common.Client.Shared.Plugins.Community.Interfaces.IPermissionsHelper PermissionsHelper { get; }

        void Share(Alsaren.miviVel.Common.Client.Shared.Plugins.Remedical.ViewModels.ShareInfo shareInfo);

        bool IsInstalledApp(string packageName);

        void InitializeCommon();

        void ShowSplashWindow();

        void LoadThemesResources();

        void RegisterPluginCreators();

        void RegisterPageCreators();

        byte[] GetSystemIcon(Alsaren.miviVel.Common.Client.Shared.Common.Enums.SystemIcon systemIcon);

        IEnumerable<string> GetStorageDisk();

        void ApplicationShutdown();

        void ApplicationMoveToBackground();

        void ApplicationRestart();

        Alsaren.miviVel.Common.Client.Shared.Managers.Training.LiveDataSourceInfo ConvertLiveDataSourceParameter(object obj);

        /// <summary>
        /// RegisterAutoStartup and UnRegisterAutoStartup each take the app name as a string.
        /// </summary>
        void RegisterAutoStartup(string appName);

        void UnRegisterAutoStartup(string appName);
    }

    public interface IPushHelper
    {
        /// <summary>
        /// Builds an ILivePusher from a SmartPushConfiguration and a push URL string.
        /// </summary>
        ILivePusher CreatePusher(Alsaren.miviVel.Common.Client.Shared.Managers.Training.SmartPushConfiguration currentPushConfiguration, string screenLivePushUrl);
    }

    public interface IQrCodeImageCreator
    {
        /// <summary>
        /// Returns the QR image as a Stream for the requested width, height and content.
        /// </summary>
        Stream CreateImage(int width, int height, string content);
    }

    public interface ISearchViewModel
    {
        Alsaren.miviVel.Common.Client.Shared.Common.ViewModels.PrimarySearchBarViewModel SearchViewModel { get; }
    }

    public interface ISettingHelper
    {
        Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.ISetting Read();
    }

    /// <summary>
    /// Adds Write and Delete for the same ISetting type to the Read method inherited from
    /// ISettingHelper.
    /// </summary>
    public interface IUserSettingHelper : ISettingHelper
    {
        void Write(Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.ISetting param);

        void Delete();
    }

    /// <summary>
    /// Android is 0, PC 1, IOS 2 and Mac 3. ClientPlatform further down is a separate three-member
    /// set with Windows at 0.
    /// </summary>
    public enum OSType
    {
        Android,
        PC,
        IOS,
        Mac
    }

    public enum PlayType
    {
        Video,
        Audio
    }

    /// <summary>
    /// PushMode puts Audio at 0 while PlayType puts Video at 0, so casting one to the other by
    /// number swaps the meaning.
    /// </summary>
    public enum PushMode
    {
        Audio,
        Video
    }

    public enum PushSourceModule
    {
        UltrasoundMachine,
        Agent,
        Training,
        Chat
    }

    /// <summary>
    /// Low is 0 and High is 2, so numeric comparison follows the declared order.
    /// </summary>
    public enum ResolutionMode
    {
        Low,
        Medium,
        High
    }

    public enum SoftInputMode
    {
        Pan,
        Resize,
        Nothing
    }
}
namespace Alsaren.miviVel.Common.Client.Shared.Common.Utilities
{
    public interface ICountryEntry
    {
        RegionData Country { get; set; }
    }
}
namespace Alsaren.miviVel.Common.Client.Shared.Managers
{
    /// <summary>
    /// Fourteen members, from My at 0 to None at 13. default(PluginType) is therefore My, not None.
    /// </summary>
    public enum PluginType
    {
        My,
        System,
        Community,
        Remedical,
        ReportTemplate,
        Live,
        Training,
        Teaching,
        WorkOrderStystem,
        DiagnosisTerm,
        AfterSales,
        CoursesReplay,
        PatchManager,
        None
    }

    /// <summary>
    /// OnLine is 0, so an unset TerminalStatus reads as OnLine.
    /// </summary>
    public enum TerminalStatus
    {
        OnLine,
        OffLine
    }
}
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Account
{
    public enum CurrentRegistCategory
    {
        Mobile,
        Email
    }
}
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Carotid.CarotidMeasure.Data
{
    /// <summary>
    /// Numbering starts at Post = 1, so Ant is 2 and Both is 3, and the default value 0 matches no
    /// named member.
    /// </summary>
    public enum IMTType
    {
        Post = 1,
        Ant,
        Both
    }

    public enum MeasureDrawingStatus
    {
        Finished,
        Waiting,
        Running
    }

    public enum MouseActionEnum
    {
        MouseDown,
        MouseMove,
        MouseUp
    }
}
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Community
{
    /// <summary>
    /// Fifteen categories: System is 0, the Other entries run from 1 to 6, the My entries from 7 to
    /// 12, and SelfAudio and SelfImage are 13 and 14.
    /// </summary>
    public enum MessageCategory
    {
        System,
        OtherText,
        OtherAudio,
        OtherExamRecord,
        OtherImage,
        OtherLive,
        OtherLiveTalking,
        MyText,
        MyAudio,
        MyExamRecord,
        MyImage,
        MyLive,
        MyLiveTalking,
        SelfAudio,
        SelfImage
    }
}
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    /// <summary>
    /// Success is 0 through Unknown at 3. Fail and WrongOriginalPassword are separate outcomes, so
    /// callers can tell a rejected original password apart from other failures.
    /// </summary>
    public enum ChangePasswordResult
    {
        Success,
        Fail,
        WrongOriginalPassword,
        Unknown
    }

    /// <summary>
    /// RequestTimeOut is a third outcome beside Exist and NotExist, so a timeout is not reported as
    /// NotExist.
    /// </summary>
    public enum CheckResult
    {
        Exist,
        NotExist,
        RequestTimeOut
    }

    public enum ClientPlatform
    {
        Windows,
        Android,
        IOS
    }

    /// <summary>
    /// Start, Moving, End and Finished are 0 to 3 in that order.
    /// </summary>
    public enum DrawingShapeState
    {
        Start,
        Moving,
        End,
        Finished
    }

    /// <summary>
    /// Account contract that extends IFeature and IDisposable. Its change operations are
    /// asynchronous: ChangePasswordAsync yields a ChangePasswordResult, while ChangeAvatarAsync and
    /// ChangeAccountInfoAsync yield a bool. FeatureChanged carries an IEnumerable&lt;Feature&gt;
    /// payload.
    /// </summary>
    public interface IAccount : IFeature, IDisposable
    {
        event EventHandler<IEnumerable<Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Feature>> FeatureChanged;

        string AccountId { get; }

        Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AccountDetail GetCurrentAccountDetails();

        System.Threading.Tasks.Task<ChangePasswordResult> ChangePasswordAsync(string originalPassword, string newPassword);

        System.Threading.Tasks.Task<bool> ChangeAvatarAsync(byte[] smallHeadImage, string headImage);

        System.Threading.Tasks.Task<bool> ChangeAccountInfoAsync(string nickName, Alsaren.miviVel.Protocol.Infrastructures.GenderType genderType, string region, string hospital, string department);

        /// <summary>
        /// The search word is passed through as a string, and the terminals come back as an
        /// IEnumerable&lt;TerminalInfo&gt; inside the Task.
        /// </summary>
        System.Threading.Tasks.Task<IEnumerable<Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.TerminalInfo>> GetAssignedTerminalsAsync(string searchWord);

        string GetStorageUrl();
    }
}
