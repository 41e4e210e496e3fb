/*
 * Carries a student's view of one exam: class, course and exam names, the time window, score,
 * submitted and distributed flags, and the complaint and teacher reply text. It mirrors part of
 * AnswerSheetMessage and reuses the same TeachingTags keys, but leaves out the student, teacher
 * and assistant ids, the image token, the answer details, the marking flag and the creation time.
 * The public constructor writes each field as an element, and the private constructor, reached
 * only through Convert after a tag check, reads them back.
 */
using System;
using Alsaren.IUS.Common.Log;
using Alsaren.IUS.Common.Transfer;
namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
	public class StudentExamInfoMessage:DictionaryMessage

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
		/// <summary>
		/// Parameters follow the encoding order exactly. Elements are written once here, so later
		/// use of the setters is not reflected in the encoded message.
		/// </summary>
		public StudentExamInfoMessage(string id,string className,string courseName,string examName,DateTime startTime,DateTime endTime,int score,bool isSubmitted,bool isDistributed,string contentOfComplaint,string teacherReplyContent):base(TeachingTags.StudentExamInfoMessage)
		{
			this.Id=id;
			this.ClassName=className;
			this.CourseName=courseName;
			this.ExamName=examName;
			this.StartTime=startTime;
			this.EndTime=endTime;
			this.Score=score;
			this.IsSubmitted=isSubmitted;
			this.IsDistributed=isDistributed;
			this.ContentOfComplaint=contentOfComplaint;
			this.TeacherReplyContent=teacherReplyContent;
			this.AddMessage(TeachingTags.Id,new StringElement(Id));
			this.AddMessage(TeachingTags.ClassName,new StringElement(ClassName));
			this.AddMessage(TeachingTags.CourseName,new StringElement(CourseName));
			this.AddMessage(TeachingTags.ExamName,new StringElement(ExamName));
			this.AddMessage(TeachingTags.StartTime,new DateTimeElement(StartTime));
			this.AddMessage(TeachingTags.EndTime,new DateTimeElement(EndTime));
			// Score is sent as a plain integer with no range applied, so any int value, including
			// a negative one, is encoded unchanged.
			this.AddMessage(TeachingTags.Score,new IntegerElement(Score));
			this.AddMessage(TeachingTags.IsSubmitted,new BoolElement(IsSubmitted));
			this.AddMessage(TeachingTags.IsDistributed,new BoolElement(IsDistributed));
			this.AddMessage(TeachingTags.ContentOfComplaint,new StringElement(ContentOfComplaint));
			this.AddMessage(TeachingTags.TeacherReplyContent,new StringElement(TeacherReplyContent));
		}
		/// <summary>
		/// Each read uses the tag and element type the public constructor wrote, for example Score
		/// as an IntegerElement and the two flags as BoolElement, so renaming or retyping a field
		/// means changing both constructors together.
		/// </summary>
		private StudentExamInfoMessage(Message message):base(message)

		{
			this.Id=this.GetElement<StringElement>(TeachingTags.Id).Value;
			this.ClassName=this.GetElement<StringElement>(TeachingTags.ClassName).Value;
			this.CourseName=this.GetElement<StringElement>(TeachingTags.CourseName).Value;
			this.ExamName=this.GetElement<StringElement>(TeachingTags.ExamName).Value;
			this.StartTime=this.GetElement<DateTimeElement>(TeachingTags.StartTime).Value;
			this.EndTime=this.GetElement<DateTimeElement>(TeachingTags.EndTime).Value;
			this.Score=this.GetElement<IntegerElement>(TeachingTags.Score).Value;
			this.IsSubmitted=this.GetElement<BoolElement>(TeachingTags.IsSubmitted).Value;
			this.IsDistributed=this.GetElement<BoolElement>(TeachingTags.IsDistributed).Value;
			this.ContentOfComplaint=this.GetElement<StringElement>(TeachingTags.ContentOfComplaint).Value;
			this.TeacherReplyContent=this.GetElement<StringElement>(TeachingTags.TeacherReplyContent).Value;
		}
		public static StudentExamInfoMessage Convert(Message message)
		{
			if (message.Tag != TeachingTags.StudentExamInfoMessage)
			{
				return null;
			}
			return new StudentExamInfoMessage(message);
		}
	}
}
