/*
 * Reply listing TerminalStatusMessage entries under TerminalsStatus, tagged
 * GetTerminalsStatusResult. The array is copied into the read-only property and appended to one
 * ListElement in order. On receipt, each entry is mapped back through
 * TerminalStatusMessage.Convert.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	internal class GetTerminalsStatusResult : DictionaryMessage
	{
		public IReadOnlyList<TerminalStatusMessage> TerminalsStatus { get; }

		public GetTerminalsStatusResult(TerminalStatusMessage[] terminalsStatus) : base(AfterSalesTags.GetTerminalsStatusResult)
		{
			// Copying the array into a new list means later changes to the caller's array do not
			// affect the property.
			TerminalsStatus = new List<TerminalStatusMessage>(terminalsStatus);
			var list = new ListElement();
			foreach (var status in terminalsStatus)
			{
				list.AddMessage(status);
			}
			AddMessage(AfterSalesTags.TerminalsStatus, list);
		}

		private GetTerminalsStatusResult(Message message) : base(message)
		{
			// Entries keep their list order: the first status written is the first one read.
			TerminalsStatus = new List<TerminalStatusMessage>(GetElement<ListElement>(AfterSalesTags.TerminalsStatus).Value.Select(TerminalStatusMessage.Convert).ToArray());
		}

		public static GetTerminalsStatusResult Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.GetTerminalsStatusResult)
			{
				return new GetTerminalsStatusResult(message);
			}
			return null;
		}
	}
}
