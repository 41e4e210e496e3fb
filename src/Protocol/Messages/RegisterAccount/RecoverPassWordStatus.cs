/*
 * Results for password recovery: user lookup, verify-code sending and checking, email sending, and
 * password, phone and email checks. They are numbered 0 to 20 in the order listed, and
 * UserNotExist is 0 and the default.
 */
namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
	public enum RecoverPasswordStatus
	{
		UserNotExist,
		RecoverPasswordSuccessful,
		RecoverPasswordFail,
		ConnectFail,
		UnKnown,
		SendVerifyCodeFailed,
		SendVerifyCodeSuccess,
		VerifyCodeIsInvalid,
		VerifyCodeIsAvailable,
		SendEmailFailed,
		SendEmailSuccess,
		PhoneNotRegistUser,
		EmailNotRegistUser,
		PasswordIsEmpty,
		ConfirmPasswordNotMatch,
		PasswordIsInvalid,
		Available,
		PhoneNumberIsEmpty,
		PhoneNumberIsInvalid,
		EmailAddressIsEmpty,
		EmailAddressIsInvalid
	}
}
