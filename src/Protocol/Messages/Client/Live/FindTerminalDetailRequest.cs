/*
 * Holds a terminal id in a request for a terminal's details, and derives from DictionaryMessage
 * directly rather than from ClientRequestMessage.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;

	internal class FindTerminalDetailRequest : DictionaryMessage
	{
		public string TerminalId { get; }

		public FindTerminalDetailRequest(string terminalId) : base(LiveVideoTags.FindTerminalDetailRequest)
		{
			TerminalId = terminalId;

			AddMessage(LiveVideoTags.TerminalId, new StringElement(TerminalId));
		}

		/// <summary>
		/// This reading constructor is public, so it can be called on a message without the tag
		/// check that Convert performs.
		/// </summary>
		public FindTerminalDetailRequest(Message message) : base(message)
		{
			TerminalId = this.GetElement<StringElement>(LiveVideoTags.TerminalId).Value;
		}

		public static FindTerminalDetailRequest Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.FindTerminalDetailRequest)
				return null;

			return new FindTerminalDetailRequest(message);
		}
	}
}
