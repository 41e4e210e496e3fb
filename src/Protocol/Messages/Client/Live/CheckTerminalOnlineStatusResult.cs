/*
 * Wraps a TerminalOnlineStatus as the answer to the online-status check. The enum is stored on the
 * wire as its integer value and cast back when a received message is converted.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;

	internal class CheckTerminalOnlineStatusResult : DictionaryMessage
	{
		public TerminalOnlineStatus Status { get; }

		public CheckTerminalOnlineStatusResult(TerminalOnlineStatus status) : base(LiveVideoTags.CheckTerminalOnlineStatusResult)
		{
			Status = status;

			AddMessage(LiveVideoTags.TerminalOnlineStatus, new IntegerElement((int)Status));
		}

		private CheckTerminalOnlineStatusResult(Message message) : base(message)
		{
			// A cast from int to an enum does not check the value, so an integer with no matching
			// TerminalOnlineStatus member comes through unchanged.
			Status = (TerminalOnlineStatus)this.GetElement<IntegerElement>(LiveVideoTags.TerminalOnlineStatus).Value;
		}

		public static CheckTerminalOnlineStatusResult Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.CheckTerminalOnlineStatusResult)
				return null;

			return new CheckTerminalOnlineStatusResult(message);
		}
	}
}
