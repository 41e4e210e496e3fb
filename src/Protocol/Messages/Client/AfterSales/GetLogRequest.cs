/*
 * Client request for a terminal's log over a time range. Start time, end time and terminal id are
 * each kept as a property and written under their own AfterSalesTags key. The private Message
 * constructor reads the three keys back and is reached only through Convert, which returns null
 * for other tags.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	public class GetLogRequest : ClientRequestMessage
	{
		public string TerminalId { get; }

		public DateTime StartTime { get; }

		public DateTime EndTime { get; }

		public GetLogRequest(DateTime startTime, DateTime endTime, string terminalId) : base(AfterSalesTags.GetLogRequest)
		{
			StartTime = startTime;
			AddMessage(AfterSalesTags.StartTime, new DateTimeElement(StartTime));
			EndTime = endTime;
			AddMessage(AfterSalesTags.EndTime, new DateTimeElement(EndTime));
			TerminalId = terminalId;
			AddMessage(AfterSalesTags.TerminalId, new StringElement(TerminalId));
		}

		private GetLogRequest(Message message) : base(message)
		{
			StartTime = GetElement<DateTimeElement>(AfterSalesTags.StartTime).Value;
			EndTime = GetElement<DateTimeElement>(AfterSalesTags.EndTime).Value;
			TerminalId = GetElement<StringElement>(AfterSalesTags.TerminalId).Value;
		}

		public static GetLogRequest Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.GetLogRequest)
			{
				return new GetLogRequest(message);
			}
			return null;
		}
	}
}
