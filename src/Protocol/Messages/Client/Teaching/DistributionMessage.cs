/*
 * Represents one distribution record, pairing a class name and a questionnaire name with start,
 * end and creation times, and converts it to and from a tagged dictionary message. The public
 * constructor fills the properties and writes one element per field. The private constructor reads
 * them back by the same tags and is reached only through Convert, which returns null unless the
 * tag is TeachingTags.DistributionMessage.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class DistributionMessage:DictionaryMessage

	{
		public string Id
		{
			get;
			set;
		}
		public string ClassName
		{
			get;
			set;
		}
		public string QuestionaireName
		{
			get;
			set;
		}
		public DateTime StartTime
		{
			get;
			set;
		}
		public DateTime EndTime
		{
			get;
			set;
		}
		public DateTime CreateTime
		{
			get;
			set;
		}
		public DistributionMessage(string id,string className,string questionaireName,DateTime startTime,DateTime endTime,DateTime createTime):base(TeachingTags.DistributionMessage)
		{
			this.Id=id;
			this.ClassName=className;
			this.QuestionaireName=questionaireName;
			this.StartTime=startTime;
			this.EndTime=endTime;
			this.CreateTime=createTime;
			// The properties have setters, but elements are added only here, so changing a
			// property afterwards does not alter what is encoded.
			this.AddMessage(TeachingTags.Id,new StringElement(Id));
			this.AddMessage(TeachingTags.ClassName,new StringElement(ClassName));
			this.AddMessage(TeachingTags.QuestionaireName,new StringElement(QuestionaireName));
			this.AddMessage(TeachingTags.StartTime,new DateTimeElement(StartTime));
			this.AddMessage(TeachingTags.EndTime,new DateTimeElement(EndTime));
			this.AddMessage(TeachingTags.CreateTime,new DateTimeElement(CreateTime));
		}
		private DistributionMessage(Message message):base(message)

		{
			this.Id=this.GetElement<StringElement>(TeachingTags.Id).Value;
			this.ClassName=this.GetElement<StringElement>(TeachingTags.ClassName).Value;
			this.QuestionaireName=this.GetElement<StringElement>(TeachingTags.QuestionaireName).Value;
			this.StartTime=this.GetElement<DateTimeElement>(TeachingTags.StartTime).Value;
			this.EndTime=this.GetElement<DateTimeElement>(TeachingTags.EndTime).Value;
			this.CreateTime=this.GetElement<DateTimeElement>(TeachingTags.CreateTime).Value;
		}
		/// <summary>
		/// FindDistributionRecordsResult decodes each entry of its record list through this method.
		/// </summary>
		public static DistributionMessage Convert(Message message)
		{
			if (message.Tag != TeachingTags.DistributionMessage)
			{
				return null;
			}
			return new DistributionMessage(message);
		}
	}
}
