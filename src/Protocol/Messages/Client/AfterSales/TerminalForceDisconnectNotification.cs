/*
 * Tells which terminal to disconnect and how, as a string terminal ID plus a DisconnectType sent
 * as an integer element; Convert gates the private decoding constructor on the tag.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	public class TerminalForceDisconnectNotification : DictionaryMessage {
		public string TerminalId { get; }
		public DisconnectType Type { get; }
		public TerminalForceDisconnectNotification(string terminalId, DisconnectType type) : base(AfterSalesTags.TerminalForceDisconnectNotification) {
			TerminalId = terminalId;
			AddMessage(AfterSalesTags.TerminalId, new StringElement(TerminalId));
			Type = type;
			AddMessage(AfterSalesTags.DisconnectType, new IntegerElement((int)Type));
		}

		private TerminalForceDisconnectNotification(Message message) : base(message) {
			TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
			// An integer with no matching DisconnectType member passes through the cast unchanged
			// rather than being rejected.
			Type = (DisconnectType)GetElement<IntegerElement>(AfterSalesTags.DisconnectType).Value;
		}

		public static TerminalForceDisconnectNotification Convert(Message message) {
			return message.Tag == AfterSalesTags.TerminalForceDisconnectNotification ? new TerminalForceDisconnectNotification(message) : null;
		}
	}
}
