/*
 * Carries one answer sheet between client and server as a tagged dictionary of elements. The
 * public constructor copies its arguments into properties and then writes each one under its
 * TeachingTags key, nesting the answer details as a ListElement of AnswerDetailMessage entries.
 * The private constructor reverses this by reading each key back with GetElement. Convert is the
 * entry point for received messages: it checks the tag and returns null for any other message
 * type, so callers must test for null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class AnswerSheetMessage:DictionaryMessage

	{
		public string Id
		{
			get;
			set;
		}
		public string StudetnName
		{
			get;
			set;
		}
		public string ClassId
		{
			get;
			set;
		}
		public string ClassName
		{
			get;
			set;
		}
		public string CourseName
		{
			get;
			set;
		}
		public string ExamName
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
		public string ImageToken
		{
			get;
			set;
		}
		public List<AnswerDetailMessage> AnswerDetails
		{
			get;
			set;
		}
		public int Score
		{
			get;
			set;
		}
		public bool IsSubmitted
		{
			get;
			set;
		}
		public bool IsMarkingEnd
		{
			get;
			set;
		}
		public bool IsDistributed
		{
			get;
			set;
		}
		public string ContentOfComplaint
		{
			get;
			set;
		}
		public string TeacherReplyContent
		{
			get;
			set;
		}
		public string TeacherId
		{
			get;
			set;
		}
		public string AssistantId
		{
			get;
			set;
		}
		public DateTime CreateTime
		{
			get;
			set;
		}
		public List<ScoreItemMessage> ScoreItems
		{
			get;
			set;
		}
		/// <summary>
		/// Argument order differs from the encoding order: contentOfComplaint comes before
		/// isDistributed and teacherId, and teacherReplyContent and assistantId come last, so
		/// positional callers must follow this parameter list rather than the property order. A
		/// null answerDetails throws from ToList before any element is written.
		/// </summary>
		public AnswerSheetMessage(string id,string studetnName,string classId,string className,string courseName,string examName,DateTime startTime,DateTime endTime,string imageToken,IEnumerable<AnswerDetailMessage> answerDetails,int score,bool isSubmitted,bool isMarkingEnd,string contentOfComplaint,bool isDistributed,string teacherId,DateTime createTime,string teacherReplyContent,string assistantId):base(TeachingTags.AnswerSheetMessage)
		{
			this.Id=id;
			this.StudetnName=studetnName;
			this.ClassId=classId;
			this.ClassName=className;
			this.CourseName=courseName;
			this.ExamName=examName;
			this.StartTime=startTime;
			this.EndTime=endTime;
			this.ImageToken=imageToken;
			// The property gets its own list via ToList, while the loop below enumerates the
			// argument again, so a lazily built sequence is evaluated twice and must yield the
			// same items both times.
			this.AnswerDetails=answerDetails.ToList();
			this.Score=score;
			this.IsSubmitted=isSubmitted;
			this.IsMarkingEnd=isMarkingEnd;
			this.IsDistributed=isDistributed;
			this.ContentOfComplaint=contentOfComplaint;
			this.TeacherId=teacherId;
			this.CreateTime=createTime;
			this.TeacherReplyContent=teacherReplyContent;
			this.AssistantId=assistantId;
			// Elements are written only in this constructor, so assigning a property later through
			// its setter changes the property but not the element already stored under its tag.
			this.AddMessage(TeachingTags.Id,new StringElement(Id));
			this.AddMessage(TeachingTags.StudetnName,new StringElement(StudetnName));
			this.AddMessage(TeachingTags.ClassId,new StringElement(ClassId));
			this.AddMessage(TeachingTags.ClassName,new StringElement(ClassName));
			this.AddMessage(TeachingTags.CourseName,new StringElement(CourseName));
			this.AddMessage(TeachingTags.ExamName,new StringElement(ExamName));
			this.AddMessage(TeachingTags.StartTime,new DateTimeElement(StartTime));
			this.AddMessage(TeachingTags.EndTime,new DateTimeElement(EndTime));
			this.AddMessage(TeachingTags.ImageToken,new StringElement(ImageToken));
			// An empty answerDetails yields an empty ListElement, which is still added so the
			// decoding side finds the AnswerDetails key.
			ListElement listElement=new ListElement();
			foreach (AnswerDetailMessage item in answerDetails)
			{
				listElement.AddMessage(item);
			}
			this.AddMessage(TeachingTags.AnswerDetails,listElement);
			this.AddMessage(TeachingTags.Score,new IntegerElement(Score));
			this.AddMessage(TeachingTags.IsSubmitted,new BoolElement(IsSubmitted));
			this.AddMessage(TeachingTags.IsMarkingEnd,new BoolElement(IsMarkingEnd));
			this.AddMessage(TeachingTags.IsDistributed,new BoolElement(IsDistributed));
			this.AddMessage(TeachingTags.ContentOfComplaint,new StringElement(ContentOfComplaint));
			this.AddMessage(TeachingTags.TeacherId,new StringElement(TeacherId));
			this.AddMessage(TeachingTags.CreateTime,new DateTimeElement(CreateTime));
			this.AddMessage(TeachingTags.TeacherReplyContent,new StringElement(TeacherReplyContent));
			this.AddMessage(TeachingTags.AssistantId,new StringElement(AssistantId));
		}
		/// <summary>
		/// Reached only through Convert after the tag check. Each field is read by the same tag and
		/// element type used when encoding, so a change to one side must be mirrored on the other.
		/// </summary>
		private AnswerSheetMessage(Message message):base(message)

		{
			this.Id=this.GetElement<StringElement>(TeachingTags.Id).Value;
			this.StudetnName=this.GetElement<StringElement>(TeachingTags.StudetnName).Value;
			this.ClassId=this.GetElement<StringElement>(TeachingTags.ClassId).Value;
			this.ClassName=this.GetElement<StringElement>(TeachingTags.ClassName).Value;
			this.CourseName=this.GetElement<StringElement>(TeachingTags.CourseName).Value;
			this.ExamName=this.GetElement<StringElement>(TeachingTags.ExamName).Value;
			this.StartTime=this.GetElement<DateTimeElement>(TeachingTags.StartTime).Value;
			this.EndTime=this.GetElement<DateTimeElement>(TeachingTags.EndTime).Value;
			this.ImageToken=this.GetElement<StringElement>(TeachingTags.ImageToken).Value;
			// Each list entry goes through AnswerDetailMessage.Convert, so the list holds whatever
			// that method returns, one result per entry, in the same order.
			this.AnswerDetails=this.GetElement<ListElement>(TeachingTags.AnswerDetails).Value.Select(Alsaren.miviVel.Protocol.Messages.Client.Teaching.AnswerDetailMessage.Convert).ToList();
			this.Score=this.GetElement<IntegerElement>(TeachingTags.Score).Value;
			this.IsSubmitted=this.GetElement<BoolElement>(TeachingTags.IsSubmitted).Value;
			this.IsMarkingEnd=this.GetElement<BoolElement>(TeachingTags.IsMarkingEnd).Value;
			this.IsDistributed=this.GetElement<BoolElement>(TeachingTags.IsDistributed).Value;
			this.ContentOfComplaint=this.GetElement<StringElement>(TeachingTags.ContentOfComplaint).Value;
			this.TeacherId=this.GetElement<StringElement>(TeachingTags.TeacherId).Value;
			this.CreateTime=this.GetElement<DateTimeElement>(TeachingTags.CreateTime).Value;
			this.TeacherReplyContent=this.GetElement<StringElement>(TeachingTags.TeacherReplyContent).Value;
			this.AssistantId=this.GetElement<StringElement>(TeachingTags.AssistantId).Value;
		}
		public static AnswerSheetMessage Convert(Message message)
		{
			if (message.Tag != TeachingTags.AnswerSheetMessage)
			{
				return null;
			}
			return new AnswerSheetMessage(message);
		}
	}
}
