/*
 * Notifies that a course's teacher has left, carrying only the course id as a string element.
 * Convert decodes it from a Message with the matching tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    public class TeacherHasLeftNotification : DictionaryMessage
    {
        public string CourseId { get; }
        public TeacherHasLeftNotification(string courseId):base(TrainingTags.TeacherHasLeftNotification)
        {
            CourseId = courseId;
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
        }
        TeacherHasLeftNotification(Message message) : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
        }
        /// <summary>
        /// Null means the message is some other kind.
        /// </summary>
        public static TeacherHasLeftNotification Convert(Message message)
        {
            if (message.Tag != TrainingTags.TeacherHasLeftNotification)
                return null;
            return new TeacherHasLeftNotification(message);
        }


    }
}
