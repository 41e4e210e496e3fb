/*
 * Client request naming one terminal by ID, encoded as a single string element; the message
 * constructor reads it back by tag, and Convert returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	class RemoteControlCompleteRequest : ClientRequestMessage {
		public string TerminalId { get; }

		public RemoteControlCompleteRequest(string terminalIds) : base(AfterSalesTags.RemoteControlCompleteRequest) {
			TerminalId = terminalIds;
			AddMessage(AfterSalesTags.TerminalId, new StringElement(TerminalId));
		}

		public RemoteControlCompleteRequest(Message message) : base(message) {
			TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
		}


		public static RemoteControlCompleteRequest Convert(Message message) {
			return message.Tag == AfterSalesTags.RemoteControlCompleteRequest
				? new RemoteControlCompleteRequest(message)
				: null;
		}
	}
}
