/*
 * Defines the shared set of live-video protocol tags. Each static property holds one LiveVideoTag
 * built from a LiveVideoTagId and the TransferType its value travels as. The properties start out
 * null and are filled only by InitializeTags, so that method must run before any code reads a tag.
 * Request, result and notification tags are Dictionary-typed. The field tags carry String,
 * Integer, Bool, DateTime or List values. A static flag makes later calls do nothing, so readers
 * keep seeing the instances built by the first successful run.
 */
namespace Alsaren.miviVel.Protocol
{
	using System;
	using IUS.Common.Transfer;

	/// <summary>
	/// Holds only static members, so it is used through its properties and never as an instance.
	/// </summary>
	class LiveVideoTags
	{
		/// <summary>
		/// Becomes true only after every property below has been assigned. While it is false,
		/// InitializeTags builds all tags; once it is true, that method returns without touching
		/// them.
		/// </summary>
		private static bool _initialized;

		/// <summary>
		/// These public tags have private setters, so any code can read them but only
		/// InitializeTags can assign them. Each reads null until that method has run.
		/// </summary>
		public static LiveVideoTag FindTerminalsRequest { get; private set; }
		public static LiveVideoTag FindTerminalsResult { get; private set; }
		public static LiveVideoTag TerminalInfoMessage { get; private set; }
		public static LiveVideoTag ChannelInfoMessage { get; private set; }
		public static LiveVideoTag OpenVideoRequest { get; private set; }
		public static LiveVideoTag VideoInfoNotification { get; private set; }
		public static LiveVideoTag CloseVideoRequest { get; private set; }
		public static LiveVideoTag CloseVideoResult { get; private set; }
		/// <summary>
		/// From here the properties are single-value field tags, and the TransferType set in
		/// InitializeTags fixes how each value is carried. For example, UserId travels as a String
		/// and OpenVideoStatus as an Integer.
		/// </summary>
		public static LiveVideoTag UserId { get; private set; }
		public static LiveVideoTag FindString { get; private set; }
		public static LiveVideoTag TerminalId { get; private set; }
		public static LiveVideoTag ChannelId { get; private set; }
		public static LiveVideoTag OpenVideoStatus { get; private set; }
		public static LiveVideoTag StartPushStreamStatus { get; private set; }
		public static LiveVideoTag StopPushStreamStatus { get; private set; }
		public static LiveVideoTag Terminals { get; private set; }
		public static LiveVideoTag Id { get; private set; }
		public static LiveVideoTag CreateTime { get; private set; }
		public static LiveVideoTag IsDeleted { get; private set; }
		public static LiveVideoTag Url { get; private set; }
		public static LiveVideoTag SerialNumber { get; private set; }
		public static LiveVideoTag Description { get; private set; }
		public static LiveVideoTag TerminalIsOnline { get; private set; }
		public static LiveVideoTag CheckTerminalOnlineStatusRequest { get; private set; }
		public static LiveVideoTag CheckTerminalOnlineStatusResult { get; private set; }
		public static LiveVideoTag TerminalOnlineStatus { get; private set; }
		public static LiveVideoTag PushOpenVideoFailedNotification { get; private set; }
		public static LiveVideoTag FindTerminalDetailRequest { get; private set; }
		public static LiveVideoTag FindTerminalDetailResult { get; private set; }
		public static LiveVideoTag FileToken { get; private set; }
		public static LiveVideoTag CreatorUserId { get; private set; }
		public static LiveVideoTag TerminalName { get; private set; }
		public static LiveVideoTag TerminalModel { get; private set; }
		public static LiveVideoTag TerminalDescription { get; private set; }
		public static LiveVideoTag OrganizationDescription { get; private set; }
		public static LiveVideoTag OrganizationName { get; private set; }
		public static LiveVideoTag OrganizationId { get; private set; }
		public static LiveVideoTag CityName { get; private set; }
		public static LiveVideoTag ProvinceName { get; private set; }
		public static LiveVideoTag SupportLive { get; private set; }
		public static LiveVideoTag CameraHasOpenedNotification { get; private set; }
		public static LiveVideoTag ChannelDescription { get; private set; }
		public static LiveVideoTag Channels { get; private set; }
		public static LiveVideoTag VideoStatusMessage { get; private set; }
		public static LiveVideoTag VideoStatusMessages { get; private set; }
		public static LiveVideoTag LoginSource { get; private set; }
		public static LiveVideoTag IsRecommendedPoster { get; private set; }
		/// <summary>
		/// These internal members are declared as MessageTag but are assigned LiveVideoTag
		/// instances in InitializeTags. That compiles only because LiveVideoTag is a MessageTag,
		/// and callers see only the MessageTag surface.
		/// </summary>
		internal static MessageTag GetLiveServiceUrl { get; private set; }
		internal static MessageTag GetLiveServiceUrlResult { get; private set; }
		internal static MessageTag LiveServiceUrl { get; private set; }
		internal static MessageTag ChangeTerminalLiveEnabledRequest { get; private set; }
		internal static MessageTag TerminalLiveEnabled { get; private set; }
		internal static MessageTag LiveTerminalInfoMessage { get; private set; }
		internal static MessageTag CameraLiveEnabled { get; private set; }
		/// <summary>
		/// These internal tags are visible only inside this assembly and keep the LiveVideoTag
		/// type, like the public ones.
		/// </summary>
		internal static LiveVideoTag OpenTerminalLiveRequest { get; private set; }
		internal static LiveVideoTag OpenTerminalLiveResult { get; private set; }
		internal static LiveVideoTag OpenTerminalLiveRequest2 { get; private set; }
		internal static LiveVideoTag FeatureSource { get; private set; }
		internal static LiveVideoTag PullUrl { get; private set; }

		/// <summary>
		/// Builds every tag in one pass. Call it before any property is read. A second call does
		/// nothing because of the flag, so the instances from the first run are kept.
		/// </summary>
		public static void InitializeTags()
		{
			// The check here and the flag write at the end are separate steps. If a constructor
			// throws part way through, the flag stays false and the next call rebuilds every tag
			// from the start.
			if (!_initialized)
			{
				FindTerminalsRequest = new LiveVideoTag(LiveVideoTagId.FindTerminalsRequest, TransferType.Dictionary);
				FindTerminalsResult = new LiveVideoTag(LiveVideoTagId.FindTerminalsResult, TransferType.Dictionary);
				TerminalInfoMessage = new LiveVideoTag(LiveVideoTagId.TerminalInfoMessage, TransferType.Dictionary);
				ChannelInfoMessage = new LiveVideoTag(LiveVideoTagId.ChannelInfoMessage, TransferType.Dictionary);
				// Property and id names differ here: OpenVideoRequest is built from
				// LiveVideoTagId.OpenVideo, and CloseVideoRequest below is built from
				// LiveVideoTagId.CloseVideo.
				OpenVideoRequest = new LiveVideoTag(LiveVideoTagId.OpenVideo, TransferType.Dictionary);
				VideoInfoNotification = new LiveVideoTag(LiveVideoTagId.VideoInfoNotification, TransferType.Dictionary);
				CloseVideoRequest = new LiveVideoTag(LiveVideoTagId.CloseVideo, TransferType.Dictionary);
				CloseVideoResult = new LiveVideoTag(LiveVideoTagId.CloseVideoResult, TransferType.Dictionary);
				// Identifier tags such as UserId, TerminalId and ChannelId carry their values as
				// strings, not numbers.
				UserId = new LiveVideoTag(LiveVideoTagId.UserId, TransferType.String);
				FindString = new LiveVideoTag(LiveVideoTagId.FindString, TransferType.String);
				TerminalId = new LiveVideoTag(LiveVideoTagId.TerminalId, TransferType.String);
				ChannelId = new LiveVideoTag(LiveVideoTagId.ChannelId, TransferType.String);
				// The status tags are Integer-typed, so their values travel as numbers.
				OpenVideoStatus = new LiveVideoTag(LiveVideoTagId.OpenVideoStatus, TransferType.Integer);
				StartPushStreamStatus = new LiveVideoTag(LiveVideoTagId.StartPushStreamStatus, TransferType.Integer);
				StopPushStreamStatus = new LiveVideoTag(LiveVideoTagId.StopPushStreamStatus, TransferType.Integer);
				// List-typed tags carry a sequence rather than a single value. These are Terminals
				// here, and Channels and VideoStatusMessages further down.
				Terminals = new LiveVideoTag(LiveVideoTagId.Terminals, TransferType.List);
				Id = new LiveVideoTag(LiveVideoTagId.Id, TransferType.String);
				// CreateTime is the only DateTime-typed tag in this class.
				CreateTime = new LiveVideoTag(LiveVideoTagId.CreateTime, TransferType.DateTime);
				IsDeleted = new LiveVideoTag(LiveVideoTagId.IsDeleted, TransferType.Bool);
				Url = new LiveVideoTag(LiveVideoTagId.Url, TransferType.String);
				SerialNumber = new LiveVideoTag(LiveVideoTagId.SerialNumber, TransferType.String);
				Description = new LiveVideoTag(LiveVideoTagId.Description, TransferType.String);
				TerminalIsOnline = new LiveVideoTag(LiveVideoTagId.TerminalIsOnline, TransferType.Bool);
				CheckTerminalOnlineStatusRequest = new LiveVideoTag(LiveVideoTagId.CheckTerminalOnlineStatusRequest, TransferType.Dictionary);
				CheckTerminalOnlineStatusResult = new LiveVideoTag(LiveVideoTagId.CheckTerminalOnlineStatusResult, TransferType.Dictionary);
				TerminalOnlineStatus = new LiveVideoTag(LiveVideoTagId.TerminalOnlineStatus, TransferType.Integer);
				PushOpenVideoFailedNotification = new LiveVideoTag(LiveVideoTagId.PushOpenVideoFailedNotification, TransferType.Dictionary);
				FindTerminalDetailRequest = new LiveVideoTag(LiveVideoTagId.FindTerminalDetailRequest, TransferType.Dictionary);
				FindTerminalDetailResult = new LiveVideoTag(LiveVideoTagId.FindTerminalDetailResult, TransferType.Dictionary);
				FileToken = new LiveVideoTag(LiveVideoTagId.FileToken, TransferType.String);
				TerminalName = new LiveVideoTag(LiveVideoTagId.TerminalName, TransferType.String);
				TerminalModel = new LiveVideoTag(LiveVideoTagId.TerminalModel, TransferType.String);
				TerminalDescription = new LiveVideoTag(LiveVideoTagId.TerminalDescription, TransferType.String);
				OrganizationDescription = new LiveVideoTag(LiveVideoTagId.OrganizationDescription, TransferType.String);
				OrganizationName = new LiveVideoTag(LiveVideoTagId.OrganizationName, TransferType.String);
				OrganizationId = new LiveVideoTag(LiveVideoTagId.OrganizationId, TransferType.String);
				CityName = new LiveVideoTag(LiveVideoTagId.CityName, TransferType.String);
				ProvinceName = new LiveVideoTag(LiveVideoTagId.ProvinceName, TransferType.String);
				// CreatorUserId is declared earlier but assigned here. The order does not matter,
				// because each constructor call uses only its own id and type.
				CreatorUserId = new LiveVideoTag(LiveVideoTagId.CreatorUserId, TransferType.String);
				SupportLive = new LiveVideoTag(LiveVideoTagId.SupportLive, TransferType.Bool);
				CameraHasOpenedNotification = new LiveVideoTag(LiveVideoTagId.CameraHasOpenedNotification, TransferType.Dictionary);
				ChannelDescription = new LiveVideoTag(LiveVideoTagId.ChannelDescription, TransferType.Integer);
				Channels = new LiveVideoTag(LiveVideoTagId.Channels, TransferType.List);
				VideoStatusMessage = new LiveVideoTag(LiveVideoTagId.VideoStatusMessage, TransferType.Dictionary);
				VideoStatusMessages = new LiveVideoTag(LiveVideoTagId.VideoStatusMessages, TransferType.List);
				LoginSource = new LiveVideoTag(LiveVideoTagId.LoginSource, TransferType.Integer);
				IsRecommendedPoster = new LiveVideoTag(LiveVideoTagId.IsRecommendedPoster, TransferType.Bool);
				// These are built as LiveVideoTag with LiveVideoTagId values, so they share the
				// live-video id space even though their properties are typed MessageTag.
				GetLiveServiceUrl = new LiveVideoTag(LiveVideoTagId.GetLiveServiceUrl, TransferType.Dictionary);
				GetLiveServiceUrlResult = new LiveVideoTag(LiveVideoTagId.GetLiveServiceUrlResult, TransferType.Dictionary);
				LiveServiceUrl = new LiveVideoTag(LiveVideoTagId.LiveServiceUrl, TransferType.String);
				ChangeTerminalLiveEnabledRequest = new LiveVideoTag(LiveVideoTagId.ChangeTerminalLiveEnabledRequest, TransferType.Dictionary);
				TerminalLiveEnabled = new LiveVideoTag(LiveVideoTagId.TerminalLiveEnabled, TransferType.Bool);
				LiveTerminalInfoMessage = new LiveVideoTag(LiveVideoTagId.LiveTerminalInfoMessage, TransferType.Dictionary);
				CameraLiveEnabled = new LiveVideoTag(LiveVideoTagId.CameraLiveEnabled, TransferType.Bool);
				OpenTerminalLiveRequest = new LiveVideoTag(LiveVideoTagId.OpenTerminalLiveRequest, TransferType.Dictionary);
				OpenTerminalLiveResult = new LiveVideoTag(LiveVideoTagId.OpenTerminalLiveResult, TransferType.Dictionary);
				// OpenTerminalLiveRequest2 has its own LiveVideoTagId member, separate from the
				// one used by OpenTerminalLiveRequest.
				OpenTerminalLiveRequest2 = new LiveVideoTag(LiveVideoTagId.OpenTerminalLiveRequest2, TransferType.Dictionary);
				FeatureSource = new LiveVideoTag(LiveVideoTagId.FeatureSource, TransferType.Integer);
				PullUrl = new LiveVideoTag(LiveVideoTagId.PullUrl, TransferType.String);

				// The flag is set last, so it is true only once every property above holds its
				// tag.
				_initialized = true;
			}
		}
	}
}
