/*
 * Internal tag numbers in the 410000 range. Request and result message ids share one sequence,
 * from 410001 to 410028, with field ids such as StudentId and UserName.
 */
namespace Alsaren.miviVel.Protocol {
	/// <summary>
	/// Every value is set explicitly, so reordering the members keeps the numbers. The next number
	/// in the sequence is 410029.
	/// </summary>
	internal enum TerminalTeachingTagId {
		StudentId = 410001,
		AddTeachingRecordDatasRequest = 410002,
		AddTeachingRecordDataSuccess = 410003,
		TerminalDataId = 410004,
		DataType = 410005,
		Application = 410006,
		ImageFileToken = 410007,
		
		GetTeachingStorageServerRequest = 410008,
		GetTeachingStorageServerResult = 410009,
		ServerUrl = 410010,
		TerminalTeachingLoginRequest = 410011,
		TerminalId = 410012,
		UserName = 410013,
		UserPassword = 410014,
		LoginSource = 410015,
		LoginType = 410016,
		TerminalTeachingLogoffRequest = 410017,
		AccountId = 410018,
		TeachingAccountReplacedNotification = 410019,
		TerminalTeachingLoginResult = 410020,
		LogoffStatus = 410021,
		LoginStatus = 410022,
		TerminalTeachingLogoffResult = 410023,
		GetTeachingUniqueCodeRequest = 410024,
		GetTeachingUniqueCodeResult = 410025,
		UniqueCode = 410026,
		TeachingScanSuccessNotification = 410027,
		AccountName = 410028,
	}
}
