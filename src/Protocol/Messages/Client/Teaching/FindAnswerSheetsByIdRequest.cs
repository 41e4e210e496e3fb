/*
 * Wraps a single answer sheet id in a request tagged FindAnswerSheetsByIdRequest and reads it
 * back; Convert yields null for messages carrying another tag, while the public decoding
 * constructor does no such check.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class FindAnswerSheetsByIdRequest:ClientRequestMessage

	{
		public string Id
		{
			get;
		}
		public FindAnswerSheetsByIdRequest(string id):base(TeachingTags.FindAnswerSheetsByIdRequest)
		{
			this.Id=id;
			this.AddMessage(TeachingTags.Id,new StringElement(id));
		}
		public FindAnswerSheetsByIdRequest(Message message):base(message)

		{
			this.Id=this.GetElement<StringElement>(TeachingTags.Id).Value;
		}
		public static FindAnswerSheetsByIdRequest Convert(Message message)
		{
			if (message.Tag != TeachingTags.FindAnswerSheetsByIdRequest)
			{
				return null;
			}
			return new FindAnswerSheetsByIdRequest(message);
		}
	}
}
