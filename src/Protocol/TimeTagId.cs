/*
 * Three internal tags, 300001 to 300003, for getting the server time.
 */
namespace Alsaren.miviVel.Protocol
{
	internal enum TimeTagId {

		GetServerTime = 300001,
		GetServerTimeSuccess = 300002,
		CurrentServerDateTime = 300003
	}
}
