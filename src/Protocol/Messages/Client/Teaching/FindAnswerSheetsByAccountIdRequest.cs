/*
 * Builds and reads a paged, keyword-filtered search request for answer sheets keyed by a teacher
 * id; each of the four values is written under its own tag and read back by the decoding
 * constructor.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class FindAnswerSheetsByAccountIdRequest:ClientRequestMessage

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
		public FindAnswerSheetsByAccountIdRequest(string teacherId,int pageIndex,int pageSize,string keyword):base(TeachingTags.FindAnswerSheetsByAccountIdRequest)
		{
			this.TeacherId=teacherId;
			this.PageIndex=pageIndex;
			this.PageSize=pageSize;
			this.Keyword=keyword;
			this.AddMessage(TeachingTags.TeacherId,new StringElement(teacherId));
			// PageIndex and PageSize are passed through unchecked, so zero, negative or very large
			// values reach the receiver as given.
			this.AddMessage(TeachingTags.PageIndex,new IntegerElement(pageIndex));
			this.AddMessage(TeachingTags.PageSize,new IntegerElement(pageSize));
			this.AddMessage(TeachingTags.Keyword,new StringElement(keyword));
		}
		/// <summary>
		/// This decoding constructor is public, so calling it directly skips the tag check that
		/// Convert performs.
		/// </summary>
		public FindAnswerSheetsByAccountIdRequest(Message message):base(message)

		{
			this.TeacherId=this.GetElement<StringElement>(TeachingTags.TeacherId).Value;
			this.PageIndex=this.GetElement<IntegerElement>(TeachingTags.PageIndex).Value;
			this.PageSize=this.GetElement<IntegerElement>(TeachingTags.PageSize).Value;
			this.Keyword=this.GetElement<StringElement>(TeachingTags.Keyword).Value;
		}
		public static FindAnswerSheetsByAccountIdRequest Convert(Message message)
		{
			if (message.Tag != TeachingTags.FindAnswerSheetsByAccountIdRequest)
			{
				return null;
			}
			return new FindAnswerSheetsByAccountIdRequest(message);
		}
	}
}
