/*
 * Encodes a patch ID and a list of terminal IDs, then decodes them back. The IDs go into a nested
 * list element with one string entry per terminal, each under the TerminalId tag; decoding unwraps
 * each entry's element as a string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	class PushPatchRequest : DictionaryMessage {
		public string PatchId { get; }
		public IReadOnlyList<string> TerminalIds { get; }
		public PushPatchRequest(string patchId, string[] terminalIds) : base(AfterSalesTags.PushPatchRequest) {
			PatchId = patchId;
			AddMessage(AfterSalesTags.PatchId, new StringElement(patchId));
			// Copies the array, so later changes to the caller's array don't alter TerminalIds; a
			// null array throws here.
			TerminalIds = new List<string>(terminalIds);
			var terminalIdList = new ListElement();
			foreach (var terminalId in terminalIds) {
				terminalIdList.AddMessage(AfterSalesTags.TerminalId, new StringElement(terminalId));
			}
			AddMessage(AfterSalesTags.TerminalIds, terminalIdList);
		}

		public PushPatchRequest(Message message) : base(message) {
			PatchId = GetElement<StringElement>(AfterSalesTags.PatchId).Value;
			// Each list entry must hold a StringElement; any other element type makes the cast
			// throw InvalidCastException.
			TerminalIds = new List<string>(GetElement<ListElement>(AfterSalesTags.TerminalIds)
				.Value.Select(x => ((StringElement) x.Element).Value).ToArray());
		}


		public static PushPatchRequest Convert(Message message) {
			return message.Tag == AfterSalesTags.PushPatchRequest ? new PushPatchRequest(message) : null;
		}
	}
}
