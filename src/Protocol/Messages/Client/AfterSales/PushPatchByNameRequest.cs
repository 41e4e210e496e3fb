/*
 * Client request to push a named patch to a set of terminals, tagged PushPatchByNameRequest. The
 * terminal ids are packed into one ListElement, and the file token and patch name are added as
 * string elements. The private Message constructor unpacks the list and the two strings, and
 * Convert reaches it only on the matching tag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	public class PushPatchByNameRequest : ClientRequestMessage
	{
		public IList<string> TerminalIds { get; }	
		public string FileToken { get; }
		public string PatchName { get; }

		public PushPatchByNameRequest(IEnumerable<string> terminalIds ,string fileToken, string patchName) : base(AfterSalesTags.PushPatchByNameRequest)
		{
			// The ids are copied into a new list, so TerminalIds does not change if the caller's
			// collection does.
			TerminalIds = new List<string>(terminalIds);
			var list = new ListElement();
			foreach (var id in terminalIds)
			{
				// Each id becomes a child tagged TerminalId, kept in the order the ids are
				// enumerated.
				list.AddMessage(AfterSalesTags.TerminalId, new StringElement(id));
			}
			AddMessage(AfterSalesTags.TerminalIds, list);
			FileToken = fileToken;
			AddMessage(AfterSalesTags.FileToken, new StringElement(FileToken));
			PatchName = patchName;
			AddMessage(AfterSalesTags.PatchName, new StringElement(PatchName));
		}

		private PushPatchByNameRequest(Message message) : base(message)
		{
			// Every list child's Element is cast to StringElement; the tag on each child is not
			// read.
			TerminalIds = new List<string>(GetElement<ListElement>(AfterSalesTags.TerminalIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
			FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
			PatchName = GetElement<StringElement>(AfterSalesTags.PatchName).Value;
		}

		public static PushPatchByNameRequest Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.PushPatchByNameRequest)
			{
				return new PushPatchByNameRequest(message);
			}
			return null;
		}
	}
}
