/*
 * Declares the value sets shared by the protocol layer: account and user kinds, login, logoff and
 * authentication results, live-stream and video states, course and class states,
 * remote-maintenance tasks and work-order states. Each type is a plain int-backed enum with no
 * methods. A member without an explicit value is one more than the member before it, and the first
 * member is 0 unless set. Several result enums put Unknown at -1 and Success at 0, so default(T)
 * for them is Success, not Unknown. Inserting or reordering members renumbers every later member,
 * which changes any number already stored or compared.
 */
using Alsaren.miviVel.Protocol;

namespace Alsaren.miviVel.Protocol.Infrastructures
{
	/// <summary>
	/// AccountType runs from Admin = 0 to UltrasonicTeaching = 4, the same order and count as
	/// LoginType.
	/// </summary>
	public enum AccountType
	{
		Admin,
		Terminal,
		User,
		AfterSalesUser,
		UltrasonicTeaching
	}
	
	public enum AdminType
	{
		SystemAdmin,
		ResoureAdmin
	}
	
	public enum AfterSalesUserType
	{
		Service,
		SalesAgent
	}
	
	public enum UserPermissions
	{
		High,
		Low
	}
	
	public enum UserTypes
	{
		Normal,
		Expert,
		Reviewer,
		WorkOrder,
		Service,
		SalesAgent,
		Vistor
	}
	
	public enum ApplyState
	{
		NoApproval,
		Passed,
		Reject
	}
	
	/// <summary>
	/// Success is 0, and the failure reasons follow it from Fail = 1 to
	/// ExccedMaxRegisterTerminalCount = 8.
	/// </summary>
	public enum AssignResult
	{
		Success,
		Fail,
		WrongPassword,
		TerminalExist,
		TerminalNotExist,
		RequestTimeOut,
		DuplicatedOrganizationName,
		UploadCoverFail,
		ExccedMaxRegisterTerminalCount
	}
	
	/// <summary>
	/// The numbers are Unknown = -1, Success = 0, WrongAccount = 1 and WrongPassword = 2.
	/// LogoffStatus uses the same four numbers.
	/// </summary>
	public enum AuthenticateStatus
	{
		Unknown = -1,
		Success = 0,
		WrongAccount,
		WrongPassword
	}
	
	public enum ChannelDescription
	{
		DeskChannel, 
		TerminalChannel, 	
		CameraChannel, 
		TerminalTestChannel 
	}
	
	public enum ClassState
	{
		ClassCreated,
		ClassStarted,
		ClassEnded
	}
	
	public enum CorrectType
	{
		Assistant,
		Teacher,
		EacherOther
	}

	/// <summary>
	/// The 29 members are numbered implicitly from 0 to 28, so DownloadLogError, the last one, is
	/// 28. Adding a member anywhere but at the end renumbers every member after it.
	/// </summary>
	public enum DetailType
	{
		Success,
		Connected,
		ConnectedDeny,
		Disconnected,
		PushPatchDeny,
		PushPatchCancel,
		PushPatchError,
		GetLogDeny,
		GetLogCancel,
		GetLogError,
		DownloadLog,
		GetLogSuccess, 
		ExcuteApiDeny,
		ExcuteApiError,
		TimeOut,
		UplaodLog,
		PropareLogFile,
		DownLoadPacth,
		ExtractPatchFile,
		PushPatchSuccess,
		TerminalBusy,
		Free,
		ConnectedError,
		VersionError,
		Canceling,
		ForceDisconnect,
		AbnormalDisconnect,
		AutoDisconnect,
		DownloadLogError
	}
	
	public enum DisconnectType
	{
		Force,
		Auto,
		Abnormal
	}
	
	public enum GenderType
	{
		Unassigned, 
		Male, 
		Female
	}
	
	public enum ImageQuality
	{
		High,
		Low 
	}
	
	public enum LiveMode
	{
		Screen,
		Camera,
		Terminal
	}
	
	public enum LiveTalkingState
	{ 
		UnAccepted,
		Accepted,
		Rejected,
		Cancelled,
		Ended
	}
	/// <summary>
	/// Numbering starts at 1, so 0 is not a named member here and default(LoginSource) matches no
	/// name. UltrasoundTeaching is 7.
	/// </summary>
	public enum LoginSource
	{
		PersonalComputer = 1,
		MobileDevice,
		WebBrowser,
		UltrasoundMachine,
		Agent,
		VideoManager,
		UltrasoundTeaching
	}
	/// <summary>
	/// The failures run from WrongAccount = 1 to LoginTimeout = 9.
	/// </summary>
	public enum LoginStatus
	{
		Unknown = -1,
		Success = 0,
		WrongAccount,
		WrongPassword,
		DuplicateLogin,
		ApplyInfoNotConfirm,
		MaxVisitor,
		ReconnectionFailed,
		ConnectionTmeout,
		ConnectServerFailed,
		LoginTimeout
	}
	
	/// <summary>
	/// LoginType runs from Admin = 0 to UltrasoundTeaching = 4.
	/// </summary>
	public enum LoginType
	{
		Admin = 0,
		Terminal,
		User,
		AfterSalesUser,
		UltrasoundTeaching
	}
	
	public enum LogoffStatus
	{
		Unknown = -1,
		Success = 0,
		WrongAccount,
		WrongPassword
	}
	
	public enum PosterWebInterfaceType 
	{
		ChengZe,
		Garea,
		YunZhen,
		JinYiQiao,
		WeiYi
	}
	
	public enum ProcessSource
	{
		FromClient = 0,
		FromTerminal
	}
	
	public enum QualifiedState
	{
		UnSet,
		Qualified,
		UnQualified
	}

	public enum ReportPosterState
	{
		UnDo,
		Successful,
		Failed
	}
	
	public enum RoleType
	{
		Student,
		Assistant,
		Teacher
	}
	
	public enum SpeakingState
	{
		Normal,
		NoSpeaking
	}
	
	/// <summary>
	/// Success comes right after -1, so it is 0. The members that follow run from IdDifferent = 1
	/// to DeviceIsInSetting = 5.
	/// </summary>
	public enum StartPushStreamStatus
	{
		Unknown = -1,
		Success,
		IdDifferent,
		NoVideoDevice,//启动出错，所打开的视频设备无法正常工作，标记发送状态。
		ActivatedVideoDeviceIoError,//广播发送错误，所打开的视频设备无法正常工作，标记发送状态
		PushFailed,
		DeviceIsInSetting//所打开的视频设备还在设置中，标记出发送状态
	}
	
	public enum StopPushStreamStatus
	{
		Unknown = -1,
		Success,
		Fail
	}

	public enum TeacherState
	{
		NotEnter,
		OnLine,
		OffLine
	}
	
	/// <summary>
	/// DeviceIsInSetting is 5 here too, the same number it has in StartPushStreamStatus.
	/// </summary>
	public enum OpenVideoStatus
	{
		Unknown = -1,
		Success,
		NoPermission,
		FailRequestChannel,
		FailPushStream,
		FailPushMessage,
		DeviceIsInSetting//所打开的视频设备还在设置中，标记出发送状态
	}
	
	public enum CourseFilter
	{
		Subscribed,
		UnSubscribed,
		MyCreated,
		HasEnded,
		OverDue,
		Recorder
	}
	
	public enum CourseState
	{
		 NotStarted,
		 Started,
		 HasEnded,
		 HasCancelled,
		 Overdue,
		 Offline,
		 Approved,
		 RejectApproval,
		 NoApproval
	}
	
	public enum CarotidScanDirection 
	{
		TopToBottom,
		BottomToTop
	}
	
	public enum CarotidScanType
	{
		CarotidLeft,
		CarotidRight
	}
	
	public enum FileType
		
	{
		Any,
		Vid
	}

	public enum PosterImageFormat
	{ //[0, 3] 
		Png,
		Jpeg,
		Bmp,
		Gif
	}
	
	public enum RecordFilterType
	{ //[0, 4]										
		RealTime,
		Available,
		ToDo,
		Finished,
		All
	}
	
	/// <summary>
	/// Numbering starts at 1, so 0 is not a named member. TestStartSingle is 9.
	/// </summary>
	public enum RemoteMaintenanceType
	{
		GetLog = 1,
		PushPatch,	
		RunExecuteApi,
		CreateNewRequest,
		TestCreateWindow,
		TestMultiFile,
		TestSchedule,
		TestStart,
		TestStartSingle 	
	}
	
	public enum ReportServerType
	{ 
		DefaultStorageServer,
		ReportUrl
	}
	
	public enum ShareType
	{
		ExamImg,
		ExamVideo,
		ExamReport
	}
	
	public enum StatisticsApiType
	{
		RegisterUsers,
		GrowthRate,
		OnlineUsers,
		HospitalUltrasounds,
		RegisterCloudUltrasounds
	}
	
	/// <summary>
	/// This enum has the same name as System.Threading.Tasks.TaskStatus, so a file that imports
	/// both namespaces must write the name in full.
	/// </summary>
	public enum TaskStatus
	{
		Progressing,
		Finished,
		Canceled,
		Failed
	}
	
	public enum TaskType
	{
		Connect,
		PushPatch,
		GetLog,
		ExcuteApi,
		Disconnect
	}
	
	public enum TerminalAfterSalesState
	{
		Online,
		Offline
	}
	
	public enum VidType
	{
		AlsarenVidSingle,
		ThirdVidSingle,
		AlsarenVidMovie,
		ThirdVidMovie,
		Image
	}

	public enum VideoImportance
	{
		Normal,
		Importance
	}

	public enum VideoPermissions
	{ //[0, 2]
		Public,	
		Private,
		LinkToCourse
	}

	public enum WorkOrderSource
	{
		User,
		Terminal //source is terminal
	}
	
	/// <summary>
	/// Ready = 0 is set explicitly, and the other states follow it from Executing = 1 to
	/// AlreadyTransferred = 5.
	/// </summary>
	public enum WorkOrderState
	{
		Ready = 0, 
		Executing,
		Diagnosing,
		End,
		WaitingForTransfer,
		AlreadyTransferred
	}
	
	public enum FeatureSource
	{
		Community,
		Remedical,
		Live,
		Teaching,
		DiagnosisTerm,
		ReportTemplate,
		Training,
		WorkOrder,
		Service,
		SalesAgent
	}
}
