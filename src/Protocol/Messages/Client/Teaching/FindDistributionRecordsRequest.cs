/*
 * Carries a teacher id, page index, page size and keyword when asking for distribution records,
 * with the same field layout as the answer sheet search by account. Unlike the other request
 * decoders shown, its decoding constructor is private, so received messages can be decoded only
 * through Convert.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class FindDistributionRecordsRequest:ClientRequestMessage

	{
		public string TeacherId
		{
			get;
		}
		public int PageIndex
		{
			get;
		}
		public int PageSize
		{
			get;
		}
		public string Keyword
		{
			get;
		}
		public FindDistributionRecordsRequest(string teacherId,int pageIndex,int pageSize,string keyword):base(TeachingTags.FindDistributionRecordsRequest)
		{
			this.TeacherId=teacherId;
			this.PageIndex=pageIndex;
			this.PageSize=pageSize;
			this.Keyword=keyword;
			this.AddMessage(TeachingTags.TeacherId,new StringElement(teacherId));
			this.AddMessage(TeachingTags.PageIndex,new IntegerElement(pageIndex));
			this.AddMessage(TeachingTags.PageSize,new IntegerElement(pageSize));
			this.AddMessage(TeachingTags.Keyword,new StringElement(keyword));
		}
		private FindDistributionRecordsRequest(Message message):base(message)

		{
			this.TeacherId=this.GetElement<StringElement>(TeachingTags.TeacherId).Value;
			this.PageIndex=this.GetElement<IntegerElement>(TeachingTags.PageIndex).Value;
			this.PageSize=this.GetElement<IntegerElement>(TeachingTags.PageSize).Value;
			this.Keyword=this.GetElement<StringElement>(TeachingTags.Keyword).Value;
		}
		public static FindDistributionRecordsRequest Convert(Message message)
		{
			// Any exception thrown while checking the tag or decoding is logged and turned into
			// null, so callers get the same null for a wrong tag and for a message that fails to
			// decode.
			try
			{
				if (message.Tag != TeachingTags.FindDistributionRecordsRequest)
				{
					return null;
				}
				return new FindDistributionRecordsRequest(message);
			}
			catch (Exception ex)
			{
				Logger.WriteLineError(string.Format("The message is not a {0}, error:{1}","FindDistributionRecordsRequest",ex));
			}
			return null;
		}
	}
}
