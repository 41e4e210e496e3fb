/*
 * Client request reporting task progress, tagged ProcessReslut. It carries a target id, task type,
 * task status, detail type, percentage, process source and file token. Four of the values are
 * enums sent as IntegerElement values, the percentage is a DoubleElement and the two ids are
 * strings. The private Message constructor casts the integers back, and Convert reaches it only on
 * the matching tag.
 */
using System;
using System.Threading.Tasks;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using TaskStatus = Alsaren.miviVel.Protocol.Infrastructures.TaskStatus;

namespace Alsaren.miviVel.Protocol.Messages.Client.AfterSales
{
	public class ProcessReslut : ClientRequestMessage
	{
		public string TargetId { get; }
        public TaskType RunTaskType { get; }
        public TaskStatus RunTaskStatus { get; }        
        public DetailType Detail { get; }        
        public double Percent { get; }
        public ProcessSource Source { get; }
        public string FileToken { get; }

        /// <summary>
        /// This mirrors ProcessNotification but names a target instead of a sender and adds
        /// ProcessSource.
        /// </summary>
        public ProcessReslut(string targetId , TaskType taskType , TaskStatus taskStatus,DetailType detailType,double percent, ProcessSource source,string fileToken) : base(AfterSalesTags.ProcessReslut)
        {
            TargetId = targetId;            
            AddMessage(AfterSalesTags.TargetId,new StringElement(TargetId));
            RunTaskType = taskType;
            // Enums go out as their underlying int, so both ends must agree on the numeric value
            // of each member.
            AddMessage(AfterSalesTags.TaskType, new IntegerElement((int)RunTaskType));          
            RunTaskStatus = taskStatus;
            AddMessage(AfterSalesTags.TaskStatus, new IntegerElement((int)RunTaskStatus));
            Detail = detailType;            
            AddMessage(AfterSalesTags.DetailType, new IntegerElement((int)Detail));
            Percent = percent;
            AddMessage(AfterSalesTags.Percent, new DoubleElement(Percent));
            Source = source;
            // ProcessSource is the only field that ProcessNotification does not carry.
            AddMessage(AfterSalesTags.ProcessSource, new IntegerElement((int)Source));
            FileToken = fileToken;
            AddMessage(AfterSalesTags.FileToken, new StringElement(FileToken));
        }
        
		/// <summary>
		/// Each enum is restored by a plain cast, which accepts any int, even one with no named
		/// member.
		/// </summary>
		private ProcessReslut(Message message) : base(message)
		{
            TargetId = GetElement<StringElement>(AfterSalesTags.TargetId).Value;
            RunTaskType = (TaskType)GetElement<IntegerElement>(AfterSalesTags.TaskType).Value;
            RunTaskStatus = (TaskStatus)GetElement<IntegerElement>(AfterSalesTags.TaskStatus).Value;
            Detail = (DetailType)GetElement<IntegerElement>(AfterSalesTags.DetailType).Value;
            Percent = GetElement<DoubleElement>(AfterSalesTags.Percent).Value;
            Source = (ProcessSource)GetElement<IntegerElement>(AfterSalesTags.ProcessSource).Value;
            FileToken = GetElement<StringElement>(AfterSalesTags.FileToken).Value;
        }
        
		public static ProcessReslut Convert(Message message)
		{
			if (message.Tag == AfterSalesTags.ProcessReslut)
			{
				return new ProcessReslut(message);
			}
			return null;
		}
	}
}
