/*
 * Encodes a leave-class request that holds a course id and a teacher id as string elements, and
 * decodes the same two values from a received Message.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class LeaveClassRequest:ClientRequestMessage
    {
        public string CourseId { get; }
        public string TeacherId { get; }

        /// <summary>
        /// The public constructor fills the properties and appends one element per value. The
        /// private constructor, reached only through Convert, reads the values back under the same
        /// two tags.
        /// </summary>
        public LeaveClassRequest( string courseId, string teacherId):base(TrainingTags.LeaveClassRequest)
        {
            CourseId = courseId;
            TeacherId = teacherId;

            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            AddMessage(TrainingTags.TeacherId, new StringElement(TeacherId));
        }

        LeaveClassRequest(Message message):base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            TeacherId = GetElement<StringElement>(TrainingTags.TeacherId).Value;
        }

        /// <summary>
        /// Returns null instead of throwing when the tag differs, so a null result means the
        /// message is some other kind.
        /// </summary>
        public static LeaveClassRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.LeaveClassRequest)
                return null;
            return new LeaveClassRequest(message);
        }

    }
}
