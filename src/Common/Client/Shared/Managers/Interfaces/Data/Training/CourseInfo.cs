/*
 * Carries the result of entering a class. The chat table and the push and pull channels are
 * optional constructor arguments and default to null.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// Outcome of entering a class.
    /// </summary>
    public class CourseInfo
    {
        public CourseResult Result { get; }

        public CourseInfo(CourseResult result, LocalChatTable chatTable = null, ChannelInfo pushChannel = null, ChannelInfo pullChannel = null)
        {
            Result = result;
        }
    }
}
