/*
 * Declares the results of account registration, plus two selectors: whether the registration info
 * comes from a phone or an email, and whether a verify code is for registering or for recovering a
 * password.
 */
namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
	/// <summary>
	/// Members are grouped by field: phone 0 to 3, email 4 to 7, account 8 to 12, password 13 to
	/// 15, and verify code and sending 16 to 22. The overall results follow, up to RegistSuccessful
	/// = 27.
	/// </summary>
	public enum RegistAccountStatus
	{
		PhoneNumberIsEmpty, 
		PhoneNumberIsInvalid,
		PhoneNumberIsAvailable,
		DuplicatePhoneNumber,
		EmailAddressIsEmpty,
		EmailAddressIsInvalid,
		EmailAddressIsAvailable,
		DuplicateEmailAddress,
		AccountIsEmpty,
		AccountIsAvailable,
		AccountLengthExceedsLimit,
		AccountCountExceedsLimit,
		DuplicateAccount,
		PasswordIsEmpty,
		PasswordIsInvalid,
		ConfirmPasswordNotMatch,
		VerifyCodeIsInvalid,
		VerifyCodeIsAvailable,
		SendVerifyCodeFailed,
		SendVerifyCodeSuccess,
		SendEmailFailed,
		SendEmailSuccess,
		CheckVerifyCodeFailed,
		RegistInfoIsAvailabe,
		ConnectFail,
		UnKnown,
		RegistFail,
		RegistSuccessful
	}
	
	public enum RegistInfoCategory
	{
		FromPhone,
		FromEmail
	}
	
	public enum VerifyCodeCategory
	{
		Register,
		RecoverPassword
	}	
}
