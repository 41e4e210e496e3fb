/*
 * Notification carrying a start and an end DateTime under the GetLogNotification tag. Each time is
 * kept as a property and written as a DateTimeElement under the StartTime or EndTime key.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	public class GetLogNotification : DictionaryMessage
	{
		public DateTime StartTime { get; }

		public DateTime EndTime { get; }

		public GetLogNotification(DateTime startTime, DateTime endTime) : base(AfterSalesTags.GetLogNotification)
		{
			// Both times are written exactly as given; nothing here compares or orders them.
			StartTime = startTime;
			AddMessage(AfterSalesTags.StartTime, new DateTimeElement(StartTime));
			EndTime = endTime;
			AddMessage(AfterSalesTags.EndTime, new DateTimeElement(EndTime));
		}

		private GetLogNotification(Message message) : base(message)
		{
			StartTime = GetElement<DateTimeElement>(AfterSalesTags.StartTime).Value;
			EndTime = GetElement<DateTimeElement>(AfterSalesTags.EndTime).Value;
		}

		public static GetLogNotification Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.GetLogNotification)
			{
				return new GetLogNotification(message);
			}
			return null;
		}
	}
}
