/*
 * VideoInputDevice is 0 and is the default, and TerminalLive is 1.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
	public enum LiveDataSourceType
	{
		VideoInputDevice,
		TerminalLive
	}
}
