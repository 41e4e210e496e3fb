/*
 * Asks for an exam to be handed out to a class for a course, within a start and end time. The
 * first constructor stores the exam, class and course ids plus the two times, and adds them as
 * three string elements and two date-time elements. The message constructor reads the same five
 * keys back into the get-only properties. Convert returns an instance only for the
 * HandOutExamRequest tag and returns null otherwise.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Teaching
{
    /// <summary>
    /// 发放考试
    /// </summary>
    public class HandOutExamRequest : ClientRequestMessage
    {
        /// <summary>
        /// 考试Id
        /// </summary>
        public string ExamId { get; }
        /// <summary>
        /// 班级Id
        /// </summary>
        public string ClassId { get; }
        /// <summary>
        /// 课程Id
        /// </summary>
        public string CourseId { get; }
        /// <summary>
        /// 开始时间
        /// </summary>
        public DateTime StartTime { get; }
        /// <summary>
        /// 结束时间
        /// </summary>
        public DateTime EndTime { get; }

        /// <summary>
        /// 发放考试
        /// </summary>
        /// <param name="examId">考试Id</param>
        /// <param name="classId">班级Id</param>
        /// <param name="courseId">课程Id</param>
        /// <param name="startTime">考试开始时间</param>
        /// <param name="endTime">考试结束时间.</param>
        public HandOutExamRequest(string examId, string classId, string courseId,
            DateTime startTime, DateTime endTime) : base(TeachingTags.HandOutExamRequest)
        {
            // Nothing here compares the two times, so an EndTime earlier than StartTime is stored
            // and written exactly as given.
            ExamId = examId;
            ClassId = classId;
            CourseId = courseId;
            StartTime = startTime;
            EndTime = endTime;
            AddMessage(TeachingTags.ExamId, new StringElement(ExamId));
            AddMessage(TeachingTags.ClassId, new StringElement(ClassId));
            AddMessage(TeachingTags.CourseId, new StringElement(CourseId));
            // Both times are wrapped in DateTimeElement as passed in, and this class applies no
            // conversion to them.
            AddMessage(TeachingTags.StartTime, new DateTimeElement(StartTime));
            AddMessage(TeachingTags.EndTime, new DateTimeElement(EndTime));
        }

        #region 反向转换支持.
        /// <summary>
        /// 构造实例.
        /// </summary>
        /// <param name="message">实例支持的通讯消息.</param>
        public HandOutExamRequest(Message message) : base(message)
        {
            // This constructor is public and skips the tag check that Convert performs. Each key
            // read here must match one written by the other constructor.
            ExamId = GetElement<StringElement>(TeachingTags.ExamId).Value;
            ClassId = GetElement<StringElement>(TeachingTags.ClassId).Value;
            CourseId = GetElement<StringElement>(TeachingTags.CourseId).Value;
            StartTime = GetElement<DateTimeElement>(TeachingTags.StartTime).Value;
            EndTime = GetElement<DateTimeElement>(TeachingTags.EndTime).Value;
        }

        /// <summary>
        /// 不同类型Message的转换.
        /// </summary>
        /// <param name="message">原始Message</param>
        /// <returns>实例</returns>
        public static HandOutExamRequest Convert(Message message)
        {
            if (message.Tag != TeachingTags.HandOutExamRequest)
            {
                return null;
            }
            return new HandOutExamRequest(message);
        }
        #endregion 
    }
}
