namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// Outcome of starting a course. With BeforeCourseNotEnd, CourseId is the teacher's other
    /// course that is still running.
    /// </summary>
    public class CourseStartedInfo
    {
        public CourseResult Result { get; }

        public ChannelInfo Channel { get; }

        public string CourseId { get; }

        public CourseStartedInfo(CourseResult result, ChannelInfo channel, string courseId)
        {
            Result = result;
            Channel = channel;
            CourseId = courseId;
        }
    }
}
