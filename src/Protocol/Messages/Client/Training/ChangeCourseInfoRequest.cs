/*
 * Sends a whole course back to the server as a change. It is built like the apply request but
 * under ChangeCourseInfoRequest, with the course nested and read back under
 * TrainingTags.CourseMessage. Convert returns null when the tag does not match.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// Asks the server to change a course it holds.
    /// </summary>
    class ChangeCourseInfoRequest : ClientRequestMessage
    {
        public CourseMessage Course { get; }

        public ChangeCourseInfoRequest(CourseMessage course) : base(TrainingTags.ChangeCourseInfoRequest)
        {
            Course = course;
            AddMessage(course);
        }

        ChangeCourseInfoRequest(Message message) : base(message)
        {
            Course = CourseMessage.Convert(GetMessage(TrainingTags.CourseMessage));
        }

        public static ChangeCourseInfoRequest Convert(Message message)
        {
            return message.Tag == TrainingTags.ChangeCourseInfoRequest ? new ChangeCourseInfoRequest(message) : null;
        }
    }
}
