/*
 * Holds the result of starting a course, which the constructor sets and Result exposes.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// Outcome of starting a course.
    /// </summary>
    public class CourseStartedInfo
    {
        public CourseResult Result { get; }

        public CourseStartedInfo(CourseResult result, ChannelInfo channel, string courseId)
        {
            Result = result;
        }
    }
}
