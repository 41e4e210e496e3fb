/*
 * Pairs a raw parameter byte array with a terminal ID. The bytes travel in a buffer element that
 * wraps a ByteBuffer and are read back with GetBytes; the terminal ID is a plain string element.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	class RemoteControlNotification : DictionaryMessage {
		public byte[] Parameters { get; }
		public string TerminalId { get; }
		public RemoteControlNotification(byte[] parameters, string terminalId) : base(AfterSalesTags.RemoteControlNotification) {
			Parameters = parameters;
			AddMessage(AfterSalesTags.Parameters, new BufferElement(new ByteBuffer(parameters)));
			TerminalId = terminalId;
			AddMessage(AfterSalesTags.TerminalId, new StringElement(terminalId));
		}

		public RemoteControlNotification(Message message): base(message) {
			// On a decoded message, Parameters comes from GetBytes on the received buffer, not
			// from any array passed to the building constructor.
			Parameters = GetElement<BufferElement>(AfterSalesTags.Parameters).Value.GetBytes();
			TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
		}

		public static RemoteControlNotification Convert(Message message) {
			return message.Tag == AfterSalesTags.RemoteControlNotification
				? new RemoteControlNotification(message)
				: null;
		}
	}
}
