/*
 * Reports one terminal's state as a string terminal ID and a TerminalAfterSalesState encoded as an
 * integer element. Convert passes a message to the private decoding constructor only when its tag
 * is TerminalStatusMessage.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	class TerminalStatusMessage : DictionaryMessage {
		public string TerminalId { get; }
		public TerminalAfterSalesState TerminalState { get; }

		public TerminalStatusMessage(string terminalId, TerminalAfterSalesState state) : base(AfterSalesTags.TerminalStatusMessage) {
			TerminalId = terminalId;
			TerminalState= state;
			AddMessage(AfterSalesTags.TerminalId, new StringElement(terminalId));
			AddMessage(AfterSalesTags.TerminalState, new IntegerElement((int)state));
		}

		private TerminalStatusMessage(Message message) : base(message) {
			TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
			// The enum cast does not validate, so an unknown integer yields a
			// TerminalAfterSalesState value with no named member.
			TerminalState = (TerminalAfterSalesState)GetElement<IntegerElement>(AfterSalesTags.TerminalState).Value;
		}

		public static TerminalStatusMessage Convert(Message message) {
			return message.Tag == AfterSalesTags.TerminalStatusMessage ? new TerminalStatusMessage(message) : null;
		}
	}
}
