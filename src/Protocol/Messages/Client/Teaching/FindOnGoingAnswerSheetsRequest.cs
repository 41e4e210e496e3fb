/*
 * Asks for the answer sheets tied to one student id, encoding the id under the StudentId tag;
 * Convert returns null for other tags, and the public decoding constructor can be called directly
 * without that check.
 */
using System;
using Alsaren.IUS.Common.Transfer;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class FindOnGoingAnswerSheetsRequest:ClientRequestMessage

	{
		public string StudentId
		{
			get;
		}
		public FindOnGoingAnswerSheetsRequest(string studentId):base(TeachingTags.FindOnGoingAnswerSheetsRequest)
		{
			this.StudentId=studentId;
			this.AddMessage(TeachingTags.StudentId,new StringElement(studentId));
		}
		public FindOnGoingAnswerSheetsRequest(Message message):base(message)

		{
			this.StudentId=this.GetElement<StringElement>(TeachingTags.StudentId).Value;
		}
		public static FindOnGoingAnswerSheetsRequest Convert(Message message)
		{
			if (message.Tag != TeachingTags.FindOnGoingAnswerSheetsRequest)
			{
				return null;
			}
			return new FindOnGoingAnswerSheetsRequest(message);
		}
	}
}
