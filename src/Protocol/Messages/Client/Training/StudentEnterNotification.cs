/*
 * Announces that a student entered a course, carrying the course id, student id and student name
 * as three string elements. The value constructor writes them, and the private constructor reads
 * them back under the same tags for Convert.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class StudentEnterNotification : DictionaryMessage
    {
        public string CourseId { get; }
        public string StudentId { get; }
        public string StudentName { get;}

        public StudentEnterNotification(string courseId, string studentId, string studentName):base(TrainingTags.StudentEnterNotification)
        {
            CourseId = courseId;
            StudentId = studentId;
            StudentName = studentName;
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.StudentId, new StringElement(StudentId));
            // No default is applied here, so a null name is handed to StringElement as is.
            AddMessage(TrainingTags.StudentName, new StringElement(StudentName));
        }

        StudentEnterNotification(Message message):base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;
            StudentName = GetElement<StringElement>(TrainingTags.StudentName).Value;
        }

        /// <summary>
        /// Returns null unless the tag is StudentEnterNotification.
        /// </summary>
        public static StudentEnterNotification Convert(Message message)
        {
            if (message.Tag != TrainingTags.StudentEnterNotification)
                return null;
            return new StudentEnterNotification(message);
        }


    }
}
