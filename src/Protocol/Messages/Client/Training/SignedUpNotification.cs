/*
 * Encodes and decodes a notice of whether a student is signed up for a course. The two ids use
 * string elements and the flag uses a BoolElement. The value constructor writes the elements. The
 * Message constructor, reached only through Convert, reads them back under the same three tags.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class SignedUpNotification : DictionaryMessage
    {
        public string CourseId { get; }
        public string StudentId { get; }

        public bool IsSignedUp { get; }

        public SignedUpNotification(string courseId, string studentId, bool isSignedUp) : base(TrainingTags.SignedUpNotification)
        {
            CourseId = courseId;
            StudentId = studentId;
            IsSignedUp = isSignedUp;

            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.StudentId, new StringElement(StudentId));
            AddMessage(TrainingTags.IsSignedUp, new BoolElement(IsSignedUp));
        }
        SignedUpNotification(Message message) : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            StudentId = GetElement<StringElement>(TrainingTags.StudentId).Value;
            IsSignedUp = GetElement<BoolElement>(TrainingTags.IsSignedUp).Value;
        }

        /// <summary>
        /// Null means the message tag was not SignedUpNotification.
        /// </summary>
        public static SignedUpNotification Convert(Message message)
        {
            if (message.Tag != TrainingTags.SignedUpNotification)
                return null;
            return new SignedUpNotification(message);
        }

    }
}
