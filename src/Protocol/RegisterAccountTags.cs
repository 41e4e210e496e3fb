/*
 * Holds the message tags for account registration, verification codes and password recovery as
 * static properties, each created once by InitializeTags from a RegisterAccountTagId value paired
 * with a TransferType. The setters are private, so the properties stay null until InitializeTags
 * runs, and callers must invoke it before reading any tag. Request and result tags use
 * TransferType.Dictionary, field tags such as Mobile, Password or AccountInfo use String, and the
 * status and category tags use Integer.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
	class RegisterAccountTags
	{

		/// <summary>
		/// Set at the end of InitializeTags so that later calls keep the instances created by the
		/// first call instead of replacing them.
		/// </summary>
		static bool _initialized = false;

		#region RegisterAccount
		public static MessageTag RegisterAccountRequest { get; private set; }
		public static MessageTag RegisterAccountResult { get; private set; }


		public static MessageTag CheckVerifyCodeRequest { get; private set; }
		public static MessageTag CheckVerifyCodeResult { get; private set; }
		public static MessageTag VerifyCode { get; private set; }

		public static MessageTag Mobile { get; private set; }
		public static MessageTag AccountName { get; private set; }
		public static MessageTag Password { get; private set; }
		public static MessageTag Emial { get; private set; }
		public static MessageTag RegistAccountStatus { get; private set; }
		public static MessageTag VerifyEmialAddress { get; private set; }
		public static MessageTag RegistInfo { get; private set; }
		public static MessageTag RegistInfoCategory { get; private set; }

		#endregion


		#region SendVerifyCode
		public static MessageTag SendVerifyCodeRequest { get; private set; }
		public static MessageTag ClientLanguage { get; private set; }
		#endregion

		#region RecoverPassword
		public static MessageTag SendRecoverPasswordVerifyCodeRequest { get; private set; }
		public static MessageTag RecoverPasswordRequest { get; private set; }
		public static MessageTag RecoverPasswordResult { get; private set; }
		public static MessageTag RecoverPasswordStatus { get; private set; }
		public static MessageTag AccountInfo { get; private set; }
		#endregion

		/// <summary>
		/// Builds every tag property of this class on its first call; being internal, it can only
		/// be triggered from code in the same assembly.
		/// </summary>
		internal static void InitializeTags()
		{
			if (!_initialized)
			{
				
				RegisterAccountRequest = new RegisterAccountTag(RegisterAccountTagId.RegisterAccountRequest, TransferType.Dictionary);
				RegisterAccountResult = new RegisterAccountTag(RegisterAccountTagId.RegisterAccountResult, TransferType.Dictionary);

				CheckVerifyCodeRequest = new RegisterAccountTag(RegisterAccountTagId.CheckVerifyCodeRequest, TransferType.Dictionary);
				CheckVerifyCodeResult = new RegisterAccountTag(RegisterAccountTagId.CheckVerifyCodeResult, TransferType.Dictionary);
				// VerifyCode is a String tag, while the two check messages around it are
				// Dictionary tags.
				VerifyCode = new RegisterAccountTag(RegisterAccountTagId.VerifyCode, TransferType.String);

				Mobile = new RegisterAccountTag(RegisterAccountTagId.Mobile, TransferType.String);
				AccountName = new RegisterAccountTag(RegisterAccountTagId.AccountName, TransferType.String);
				Password = new RegisterAccountTag(RegisterAccountTagId.Password, TransferType.String);

				Emial = new RegisterAccountTag(RegisterAccountTagId.Emial, TransferType.String);
				// The status tag uses TransferType.Integer, unlike the string fields around it.
				RegistAccountStatus = new RegisterAccountTag(RegisterAccountTagId.RegistAccountStatus, TransferType.Integer);
				VerifyEmialAddress = new RegisterAccountTag(RegisterAccountTagId.VerifyEmialAddress, TransferType.String);
				RegistInfo = new RegisterAccountTag(RegisterAccountTagId.RegistInfo, TransferType.String);
				RegistInfoCategory = new RegisterAccountTag(RegisterAccountTagId.RegistInfoCategory, TransferType.Integer);

				SendVerifyCodeRequest = new RegisterAccountTag(RegisterAccountTagId.SendVerifyCodeRequest, TransferType.Dictionary);
				ClientLanguage = new RegisterAccountTag(RegisterAccountTagId.ClientLanguage, TransferType.String);

				// The password-recovery tags reuse the same RegisterAccountTag class and
				// RegisterAccountTagId enum as registration.
				SendRecoverPasswordVerifyCodeRequest = new RegisterAccountTag(RegisterAccountTagId.SendRecoverPasswordVerifyCodeRequest, TransferType.Dictionary);
				RecoverPasswordRequest = new RegisterAccountTag(RegisterAccountTagId.RecoverPasswordRequest, TransferType.Dictionary);
				RecoverPasswordResult = new RegisterAccountTag(RegisterAccountTagId.RecoverPasswordResult, TransferType.Dictionary);
				RecoverPasswordStatus = new RegisterAccountTag(RegisterAccountTagId.RecoverPasswordStatus, TransferType.Integer);
				AccountInfo = new RegisterAccountTag(RegisterAccountTagId.AccountInfo, TransferType.String);
				// Set only after every assignment above, so the flag stays false while any
				// property could still be null.
				_initialized = true;
			}
		}
	}
}
