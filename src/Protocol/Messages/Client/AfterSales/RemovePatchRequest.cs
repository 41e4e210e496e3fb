/*
 * Client request listing patch IDs to remove, encoded as a nested list element of string entries
 * tagged PatchId. The decoding constructor is private, so received messages go through Convert,
 * which first checks for the RemovePatch tag.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales {
	class RemovePatchRequest : ClientRequestMessage {
		public IReadOnlyList<string> PatchIds { get; }

		public RemovePatchRequest(string[] patchIds) : base(AfterSalesTags.RemovePatch) {
			PatchIds = new List<string>(patchIds);
			var patchIdList = new ListElement();
			foreach (var id in patchIds) {
				patchIdList.AddMessage(AfterSalesTags.PatchId, new StringElement(id));
			}
			AddMessage(AfterSalesTags.PatchIds, patchIdList);
		}

		private RemovePatchRequest(Message message) : base(message) {
			// A list entry that isn't a StringElement makes the cast throw.
			PatchIds = new List<string>(GetElement<ListElement>(AfterSalesTags.PatchIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
		}

		public static RemovePatchRequest Convert(Message message) {
			return message.Tag == AfterSalesTags.RemovePatch ? new RemovePatchRequest(message) : null;
		}
	}
}
