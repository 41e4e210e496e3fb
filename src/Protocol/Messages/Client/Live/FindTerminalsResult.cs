/*
 * Collects LiveTerminalInfoMessage entries in a list element held under the Terminals tag. A new
 * result starts empty and Add appends to it, while a received one keeps the list element it finds
 * in the message.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
	using Alsaren.IUS.Common.Transfer;
	using System.Collections.Generic;
	using System.Linq;

	public class FindTerminalsResult : DictionaryMessage
	{
		/// <summary>
		/// The same ListElement instance is registered with AddMessage in the constructor, so items
		/// added later through Add end up inside this message's Terminals element.
		/// </summary>
		private readonly ListElement _terminals;

		/// <summary>
		/// Builds a new list on every read. Items for which LiveTerminalInfoMessage.Convert returns
		/// null stay in the list as null entries.
		/// </summary>
		public IReadOnlyList<LiveTerminalInfoMessage> EntityMessages => new List<LiveTerminalInfoMessage>(_terminals.Value.Select(LiveTerminalInfoMessage.Convert).ToList());

		public FindTerminalsResult() : base(LiveVideoTags.FindTerminalsResult)
		{
			_terminals = new ListElement();

			AddMessage(LiveVideoTags.Terminals, _terminals);
		}

		private FindTerminalsResult(Message message) : base(message)
		{
			_terminals = this.GetElement<ListElement>(LiveVideoTags.Terminals);
		}

		public void Add(LiveTerminalInfoMessage terminalInfoMessage)
		{
			_terminals.AddMessage(terminalInfoMessage);
		}

		public static FindTerminalsResult Convert(Message message)
		{
			if (message.Tag != LiveVideoTags.FindTerminalsResult)
				return null;

			return new FindTerminalsResult(message);
		}
	}
}
