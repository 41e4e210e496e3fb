/*
 * Announces that a student left a course, carrying the course id and student id as string
 * elements. Convert rebuilds it from a Message with the matching tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class StudentLeaveNotification : DictionaryMessage
    {
        public string CourseId { get; }
        public string StudentId { get; }

        public StudentLeaveNotification(string courseId, string studentId):base(TrainingTags.StudentLeaveNotification)
        {
            CourseId = courseId;
            StudentId = studentId;
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.StudentId, new StringElement(StudentId));

        }

        /// <summary>
        /// This decoding constructor is public, unlike most sibling messages. A Message can
        /// therefore be wrapped directly, skipping the tag check in Convert.
        /// </summary>
        public StudentLeaveNotification(Message message):base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;
        }
        public static StudentLeaveNotification Convert(Message message)
        {
            if (message.Tag != TrainingTags.StudentLeaveNotification)
                return null;
            return new StudentLeaveNotification(message);
        }
    }
}
