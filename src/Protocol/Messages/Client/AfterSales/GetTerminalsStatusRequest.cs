/*
 * Request for the status of several terminals, tagged GetTerminalsStatusRequest. The ids are
 * packed into one ListElement under TerminalIds and unpacked from it again on receipt.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	internal class GetTerminalsStatusRequest : DictionaryMessage
	{
		public IReadOnlyList<string> TerminalIds { get; }

		public GetTerminalsStatusRequest(string[] terminalIds): base(AfterSalesTags.GetTerminalsStatusRequest)
		{
			// Copying the array into a new list means later changes to the caller's array do not
			// show in TerminalIds.
			TerminalIds = new List<string>(terminalIds);
			var list = new ListElement();
			foreach (var id in terminalIds)
			{
				// Each id goes in as a child tagged TerminalId; the reading side ignores that tag
				// and casts every child's Element to StringElement.
				list.AddMessage(AfterSalesTags.TerminalId, new StringElement(id));
			}
			AddMessage(AfterSalesTags.TerminalIds, list);
		}

		private GetTerminalsStatusRequest(Message message) : base(message)
		{
			TerminalIds = new List<string>(GetElement<ListElement>(AfterSalesTags.TerminalIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
		}

		public static GetTerminalsStatusRequest Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.GetTerminalsStatusRequest)
			{
				return new GetTerminalsStatusRequest(message);
			}
			return null;
		}
	}
}
