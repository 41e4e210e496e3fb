/*
 * Declares the protocol tags for login, logoff, registration and terminal sign-in. LoginTag maps a
 * LoginTagId to a MessageTag using the enum's numeric value and name, and LoginTags keeps one
 * static instance per id. InitializeTags fills every property once, guarded by a static flag, and
 * must run before any tag is read, since each property is null until then. Request, result and
 * notification tags are Dictionary-typed; the rest carry single String, Integer, Bool or DateTime
 * values.
 */
namespace Alsaren.miviVel.Protocol
{
	using System;
	using IUS.Common.Transfer;

	/// <summary>
	/// The constructor accepts only a LoginTagId, so values from other tag enums cannot be passed
	/// in without a cast.
	/// </summary>
	class LoginTag : MessageTag
	{
		/// <summary>
		/// Uses (int)id as the numeric id and id.ToString() as the name. Renaming a LoginTagId
		/// member therefore changes the tag name, and renumbering it changes the id.
		/// </summary>
		public LoginTag(LoginTagId id, TransferType type)
			: base((int)id, id.ToString(), type)
		{
		}
	}

	class LoginTags
	{
		/// <summary>
		/// Guards InitializeTags. It stays false until all assignments finish and stays true from
		/// then on.
		/// </summary>
		private static bool _initialized;

		/// <summary>
		/// The tags from here through NewTerminalLogoffRequest have private setters, so only
		/// InitializeTags can assign them.
		/// </summary>
		public static MessageTag Login { get; private set; }
		public static MessageTag Logoff{ get; private set; }
		public static MessageTag LoginResult { get; private set; }
		public static MessageTag LogoffResult { get; private set; }
		public static MessageTag LoginSource { get; private set; }
		public static MessageTag LoginType { get; private set; }
		public static MessageTag LoginStatus { get; private set; }
		public static MessageTag LogoffStatus { get; private set; }
		public static MessageTag ForceLogin { get; private set; }
		public static MessageTag AccountId { get; private set; }
		public static MessageTag AccountSessionId { get; private set; }
		public static MessageTag UserName { get; private set; }
		public static MessageTag UserPassword { get; private set; }
		/// <summary>
		/// Hartrate is Dictionary-typed, like the request and notification tags, rather than a
		/// single-value field.
		/// </summary>
		public static MessageTag Hartrate { get; private set; }
		public static MessageTag ConnectionReplacedNotification { get; private set; }
		public static MessageTag ConnectionDroppedNotification { get; private set; }
		public static MessageTag NewRegistInfo { get; private set; }
		public static MessageTag RegistInfo { get; private set; }
		public static MessageTag CreateTime { get; private set; }
		public static MessageTag LastName { get; private set; }
		public static MessageTag FirstName { get; private set; }
		public static MessageTag Phone { get; private set; }
		public static MessageTag CertificationId { get; private set; }
		public static MessageTag NewRegistInfoResult { get; private set; }
		public static MessageTag RegistStatus { get; private set; }
		public static MessageTag AuthenticateAccount { get; private set; }
		public static MessageTag AuthenticateAccountResult { get; private set; }
		public static MessageTag Email { get; private set; }
		public static MessageTag VisitorLoginRequest { get; private set; }
		public static MessageTag VisitorLogoffRequest { get; private set; }
		public static MessageTag ClientId { get; private set; }
		public static MessageTag TerminalConnectionTestRequest { get; private set; }
		public static MessageTag TerminalConnectionTestResult { get; private set; }
		public static MessageTag RemedicalServiceUrl { get; private set; }
		public static MessageTag LiveUsServiceUrl { get; private set; }
		public static MessageTag RequriedUsVersion { get; private set; }
		public static MessageTag SupportLive { get; private set; }
		public static MessageTag NewTerminalLoginRequest { get; private set; }
		public static MessageTag NewTerminalLoginResult { get; private set; }
		public static MessageTag TerminalUniqueId { get; private set; }
		public static MessageTag IsUserDefinedAccount { get; private set; }
		public static MessageTag NewTerminalLogoffRequest { get; private set; }

		public static MessageTag GetUniqueCodeRequest { get; private set; }
		public static MessageTag ScanLoginRequest { get; private set; }
		public static MessageTag UniqueCode { get; private set; }
		public static MessageTag GetUniqueCodeResult { get; private set; }
		/// <summary>
		/// From here the properties have public setters, so outside code can replace these tags.
		/// Once the flag is set, InitializeTags does not restore them.
		/// </summary>
		public static MessageTag ScanSuccessNotification { get; set; }
		public static MessageTag NewLogoff { get; set; }
		public static MessageTag AccountName { get; set; }
		public static MessageTag AdditionalInformation { get; set; }
		public static MessageTag TerminalId { get; set; }

		/// <summary>
		/// Being internal, this method can be called only by code in this assembly. Calls after the
		/// first successful run return at once and keep the existing instances.
		/// </summary>
		internal static void InitializeTags()
		{
			// If any constructor throws, the flag stays false and a later call rebuilds every tag
			// from the first one.
			if (!_initialized)
			{
				Login = new LoginTag(LoginTagId.Login, TransferType.Dictionary);
				Logoff = new LoginTag(LoginTagId.Logoff, TransferType.Dictionary);
				LoginResult = new LoginTag(LoginTagId.LoginResult, TransferType.Dictionary);
				LogoffResult = new LoginTag(LoginTagId.LogoffResult, TransferType.Dictionary);
				LoginSource = new LoginTag(LoginTagId.LoginSource, TransferType.Integer);
				LoginType = new LoginTag(LoginTagId.LoginType, TransferType.Integer);
				LoginStatus = new LoginTag(LoginTagId.LoginStatus, TransferType.Integer);
				LogoffStatus = new LoginTag(LoginTagId.LogoffStatus, TransferType.Integer);
				// ForceLogin is a Bool tag, unlike LoginSource, LoginType and the status tags
				// before it, which are Integer-typed.
				ForceLogin = new LoginTag(LoginTagId.ForceLogin, TransferType.Bool);
				AccountId = new LoginTag(LoginTagId.AccountId, TransferType.String);
				AccountSessionId = new LoginTag(LoginTagId.AccountSessionId, TransferType.String);
				UserName = new LoginTag(LoginTagId.UserName, TransferType.String);
				UserPassword = new LoginTag(LoginTagId.UserPassword, TransferType.String);
				Hartrate = new LoginTag(LoginTagId.Hartrate, TransferType.Dictionary);
				ConnectionReplacedNotification = new LoginTag(LoginTagId.ConnectionReplacedNotification, TransferType.Dictionary);
				ConnectionDroppedNotification = new LoginTag(LoginTagId.ConnectionDroppedNotification, TransferType.Dictionary);
				NewRegistInfo = new LoginTag(LoginTagId.NewRegistInfo, TransferType.Dictionary);
				RegistInfo = new LoginTag(LoginTagId.RegistInfo, TransferType.Dictionary);
				// CreateTime is the only DateTime-typed tag among the login tags.
				CreateTime = new LoginTag(LoginTagId.CreateTime, TransferType.DateTime);
				LastName = new LoginTag(LoginTagId.LastName, TransferType.String);
				FirstName = new LoginTag(LoginTagId.FirstName, TransferType.String);
				Phone = new LoginTag(LoginTagId.Phone, TransferType.String);
				CertificationId = new LoginTag(LoginTagId.CertificationId, TransferType.String);
				NewRegistInfoResult = new LoginTag(LoginTagId.NewRegistInfoResult, TransferType.Dictionary);
				RegistStatus = new LoginTag(LoginTagId.RegistStatus, TransferType.Integer);
				AuthenticateAccount = new LoginTag(LoginTagId.AuthenticateAccount, TransferType.Dictionary);
				AuthenticateAccountResult = new LoginTag(LoginTagId.AuthenticateAccountResult, TransferType.Dictionary);
				Email = new LoginTag(LoginTagId.Email, TransferType.String);
				VisitorLoginRequest = new LoginTag(LoginTagId.VisitorLoginRequest, TransferType.Dictionary);
				VisitorLogoffRequest = new LoginTag(LoginTagId.VisitorLogoffRequest, TransferType.Dictionary);
				ClientId = new LoginTag(LoginTagId.ClientId, TransferType.String);
				TerminalConnectionTestRequest = new LoginTag(LoginTagId.TerminalConnectionTestRequest, TransferType.Dictionary);
				TerminalConnectionTestResult = new LoginTag(LoginTagId.TerminalConnectionTestResult, TransferType.Dictionary);
				RemedicalServiceUrl = new LoginTag(LoginTagId.RemedicalServiceUrl, TransferType.String);
				LiveUsServiceUrl = new LoginTag(LoginTagId.LiveUsServiceUrl, TransferType.String);
				RequriedUsVersion = new LoginTag(LoginTagId.RequriedUsVersion, TransferType.String);
				SupportLive = new LoginTag(LoginTagId.SupportLive, TransferType.Bool);
				NewTerminalLoginRequest = new LoginTag(LoginTagId.NewTerminalLoginRequest, TransferType.Dictionary);
				NewTerminalLoginResult = new LoginTag(LoginTagId.NewTerminalLoginResult, TransferType.Dictionary);
				TerminalUniqueId = new LoginTag(LoginTagId.TerminalUniqueId, TransferType.String);
				IsUserDefinedAccount = new LoginTag(LoginTagId.IsUserDefinedAccount, TransferType.Bool);
				NewTerminalLogoffRequest = new LoginTag(LoginTagId.NewTerminalLogoffRequest, TransferType.Dictionary);
				// The unique-code and scan-login tags are assigned after the terminal tags, in the
				// same order as their declarations.
				GetUniqueCodeRequest = new LoginTag(LoginTagId.GetUniqueCodeRequest, TransferType.Dictionary);
				ScanLoginRequest = new LoginTag(LoginTagId.ScanLoginRequest, TransferType.Dictionary);
				UniqueCode = new LoginTag(LoginTagId.UniqueCode, TransferType.String);
				GetUniqueCodeResult = new LoginTag(LoginTagId.GetUniqueCodeResult, TransferType.Dictionary);
				ScanSuccessNotification = new LoginTag(LoginTagId.ScanSuccessNotification, TransferType.Dictionary);
				NewLogoff = new LoginTag(LoginTagId.NewLogoff, TransferType.Dictionary);
				AccountName = new LoginTag(LoginTagId.AccountName, TransferType.String);
				// These two, like the three tags before them, are assigned through public setters.
				// A value set by other code before the first InitializeTags call is therefore
				// overwritten here.
				AdditionalInformation = new LoginTag (LoginTagId.AdditionalInformation, TransferType.String);
				TerminalId = new LoginTag (LoginTagId.TerminalId, TransferType.String);

				// The flag is set only after all the tags above are assigned, so a true flag means
				// every property holds a tag.
				_initialized = true;
			}
		}
	}
}
