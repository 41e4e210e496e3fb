/*
 * Speech is 0, so a value that is never set reads as Speech.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.LiveTalking
{
	public enum LiveTalkingMode
	{
		Speech,
		Video
	}
}
