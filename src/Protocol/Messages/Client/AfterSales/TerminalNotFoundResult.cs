/*
 * Reports that a terminal ID was not found, carrying the ID as one string element; Convert builds
 * it only when the tag is TerminalNotFound and otherwise returns null.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	class TerminalNotFoundResult : DictionaryMessage {
		public string TerminalId { get; }

		public TerminalNotFoundResult(string terminalId) : base(AfterSalesTags.TerminalNotFound) {
			TerminalId = terminalId;
			AddMessage(AfterSalesTags.TerminalId, new StringElement(terminalId));
		}

		public TerminalNotFoundResult(Message message) : base(message) {
			TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
		}

		public static TerminalNotFoundResult Convert(Message message) {
			return message.Tag == AfterSalesTags.TerminalNotFound ? new TerminalNotFoundResult(message) : null;
		}
	}
}
