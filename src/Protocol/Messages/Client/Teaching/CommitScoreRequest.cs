/*
 * Builds and reads the request that sends scored answer details for one answer sheet id, storing
 * the details as a ListElement of AnswerDetailMessage entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class CommitScoreRequest:ClientRequestMessage

	{
		public string Id
		{
			get;
		}
		public List<AnswerDetailMessage> AnswerDetails
		{
			get;
		}
		public CommitScoreRequest(string id,List<AnswerDetailMessage> answerDetails):base(TeachingTags.CommitScoreRequest)
		{
			this.Id=id;
			// The caller's list is kept by reference, not copied, and is read once below to fill
			// the element; items added to it afterwards show in the property but not in the
			// encoded message.
			this.AnswerDetails=answerDetails;
			this.AddMessage(TeachingTags.Id,new StringElement(id));
			ListElement value=new ListElement();
			foreach (AnswerDetailMessage item in answerDetails)
			{
				value.AddMessage(item);
			}
			this.AddMessage(TeachingTags.AnswerDetails,value);
		}
		public CommitScoreRequest(Message message):base(message)

		{
			this.Id=this.GetElement<StringElement>(TeachingTags.Id).Value;
			this.AnswerDetails=this.GetElement<ListElement>(TeachingTags.AnswerDetails).Value.Select(Alsaren.miviVel.Protocol.Messages.Client.Teaching.AnswerDetailMessage.Convert).ToList();
		}
		public static CommitScoreRequest Convert(Message message)
		{
			if (message.Tag != TeachingTags.CommitScoreRequest)
			{
				return null;
			}
			return new CommitScoreRequest(message);
		}
	}
}
