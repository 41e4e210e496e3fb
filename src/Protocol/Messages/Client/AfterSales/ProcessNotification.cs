/*
 * Progress notification, tagged ProcessNotification. It carries a sender id, task type, task
 * status, detail type, percentage and file token. The three enums go over the wire as
 * IntegerElement values and are cast back on receipt. The percentage travels as a DoubleElement.
 * Convert builds the type from a received message only when the tag matches.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using TaskStatus = Alsaren.miviVel.Protocol.Infrastructures.TaskStatus;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	public class ProcessNotification : DictionaryMessage
	{
		public string SenderId { get; }
        public TaskStatus RunTaskStatus { get; }
        public TaskType RunTaskType { get; }
        public DetailType Detail { get; }
        public double Percent { get; }
        public string FileToken { get; }

        public ProcessNotification(string senderId, TaskType taskType, TaskStatus taskStatus, DetailType detailType, double percent, string fileToken) : base(AfterSalesTags.ProcessNotification)
        {
            SenderId = senderId;            
            AddMessage(AfterSalesTags.SenderId, new StringElement(SenderId));           
            RunTaskType = taskType;
            // Enums are sent as their underlying int, so both ends must give each member the same
            // numeric value.
            AddMessage(AfterSalesTags.TaskType, new IntegerElement((int)RunTaskType));            
            RunTaskStatus = taskStatus;
            AddMessage(AfterSalesTags.TaskStatus, new IntegerElement((int)RunTaskStatus));
            Detail = detailType ;
            AddMessage(AfterSalesTags.DetailType, new IntegerElement((int)Detail));
            Percent = percent;
            // Percent is written as a double, unchanged; this code does not limit it to any range.
            AddMessage(AfterSalesTags.Percent, new DoubleElement(Percent));
            FileToken = fileToken;
            AddMessage(AfterSalesTags.FileToken, new StringElement(FileToken));
        }
        
		private ProcessNotification(Message message) : base(message)
		{
            SenderId = GetElement<StringElement>(AfterSalesTags.SenderId).Value;
            // Casting an int to an enum accepts any value, including one with no named member, so
            // a value unknown to the receiver passes through unchecked.
            RunTaskStatus = (TaskStatus)GetElement<IntegerElement>(AfterSalesTags.TaskStatus).Value;
            RunTaskType = (TaskType)GetElement<IntegerElement>(AfterSalesTags.TaskType).Value;
            Detail = (DetailType)GetElement<IntegerElement>(AfterSalesTags.DetailType).Value;
            Percent = GetElement<DoubleElement>(AfterSalesTags.Percent).Value ;
            FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
        }
        
		public static ProcessNotification Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.ProcessNotification)
			{
				return new ProcessNotification(message);
			}
			return null;
		}
	}
}
