/*
 * Wraps a course in a request under ApplyCourseRequest, adding the course as a nested message. The
 * reading constructor finds it again under TrainingTags.CourseMessage and parses it with
 * CourseMessage.Convert. Convert returns null for any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// Asks the server to create the course.
    /// </summary>
    class ApplyCourseRequest : ClientRequestMessage
    {
        public CourseMessage Course { get; }

        public ApplyCourseRequest(CourseMessage course) : base(TrainingTags.ApplyCourseRequest)
        {
            Course = course;
            AddMessage(course);
        }

        ApplyCourseRequest(Message message) : base(message)
        {
            Course = CourseMessage.Convert(GetMessage(TrainingTags.CourseMessage));
        }

        public static ApplyCourseRequest Convert(Message message)
        {
            return message.Tag == TrainingTags.ApplyCourseRequest ? new ApplyCourseRequest(message) : null;
        }
    }
}
