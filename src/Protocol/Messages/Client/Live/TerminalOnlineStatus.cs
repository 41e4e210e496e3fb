/*
 * A two-state enum. Online is 0 and is the default, and Offline is 1.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{ 
	public enum TerminalOnlineStatus
	{
		Online,
		Offline
	}
}
