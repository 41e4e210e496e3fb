/*
 * Message with no content besides its tag: neither constructor adds elements, and Convert
 * recognises it only by matching the TerminalForceDisconnectRequest tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	public class TerminalForceDisconnectRequest : DictionaryMessage {
		public TerminalForceDisconnectRequest() : base(AfterSalesTags.TerminalForceDisconnectRequest) {}
		private TerminalForceDisconnectRequest(Message message) : base(message) {}

		public static TerminalForceDisconnectRequest Convert(Message message) {
			return message.Tag == AfterSalesTags.TerminalForceDisconnectRequest ? new TerminalForceDisconnectRequest(message) : null;
		}
	}

}
