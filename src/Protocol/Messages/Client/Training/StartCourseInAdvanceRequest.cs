/*
 * Encodes a start-in-advance request that carries only a course id, and decodes it from a Message
 * with the matching tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class StartCourseInAdvanceRequest : ClientRequestMessage 
    {
        public string CourseId { get; }
        public StartCourseInAdvanceRequest(string courseId) : base(TrainingTags.StartCourseInAdvanceRequest)
        {
            CourseId = courseId;
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
        }
        StartCourseInAdvanceRequest(Message message) :base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
        }

        /// <summary>
        /// Returns null for any other tag, so callers must check the result before use.
        /// </summary>
        public static StartCourseInAdvanceRequest Convert(Message message)
        {
            if (message.Tag != TrainingTags.StartCourseInAdvanceRequest)
                return null;
            return new StartCourseInAdvanceRequest(message);
        }
    }
}
