/*
 * Six outcomes numbered 0 to 5. DuplicateAccountName is 0, so default(RegistStatus) is
 * DuplicateAccountName.
 */
namespace Alsaren.miviVel.Protocol.Messages.Login
{
	public enum RegistStatus
	{
		DuplicateAccountName,
		DuplicatePhone,
		AccountIsAvailable,
		SubmitSuccessAndWatingForAccept,
		RegistAccountFailed,
		ConnectFail
	}
}
