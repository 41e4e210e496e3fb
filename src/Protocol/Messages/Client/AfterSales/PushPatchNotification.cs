/*
 * Carries a file token and a terminal ID as two string elements in a tagged message; one
 * constructor encodes them, the other reads both back by tag from a received message.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	class PushPatchNotification : DictionaryMessage {
		public string FileToken { get; }
		public string TerminalId { get; }
		public PushPatchNotification(string fileToken, string terminalId) : base(AfterSalesTags.PushPatchNotification) {
			FileToken = fileToken;
			AddMessage(AfterSalesTags.FileToken, new StringElement(fileToken));
			TerminalId = terminalId;
			AddMessage(AfterSalesTags.TerminalId,new StringElement(terminalId));
		}

		public PushPatchNotification(Message message) : base(message) {
			FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
			TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
		}


		/// <summary>
		/// A null result means the message carries another type's tag, so callers must check before
		/// use.
		/// </summary>
		public static PushPatchNotification Convert(Message message) {
			return message.Tag == AfterSalesTags.PushPatchNotification ? new PushPatchNotification(message) : null;
		}
	}
}
