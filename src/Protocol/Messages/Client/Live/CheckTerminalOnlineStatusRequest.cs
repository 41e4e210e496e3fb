/*
 * Carries a terminal id in a client request that asks for a terminal's online status, either built
 * from a string for sending or rebuilt from a received message through Convert.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;

	internal class CheckTerminalOnlineStatusRequest : ClientRequestMessage
	{
		public string TerminalId { get; }

		public CheckTerminalOnlineStatusRequest(string terminalId) : base(LiveVideoTags.CheckTerminalOnlineStatusRequest)
		{
			TerminalId = terminalId;

			AddMessage(LiveVideoTags.TerminalId, new StringElement(TerminalId));
		}

		private CheckTerminalOnlineStatusRequest(Message message) : base(message)
		{
			TerminalId = this.GetElement<StringElement>(LiveVideoTags.TerminalId).Value;
		}

		/// <summary>
		/// Returns null instead of throwing when the tag differs, so a caller can test a message
		/// against this type by checking the result for null.
		/// </summary>
		public static CheckTerminalOnlineStatusRequest Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.CheckTerminalOnlineStatusRequest)
				return null;

			return new CheckTerminalOnlineStatusRequest(message);
		}
	}
}
