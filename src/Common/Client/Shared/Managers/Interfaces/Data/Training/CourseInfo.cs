namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Training
{
    /// <summary>
    /// Outcome of entering a class: with Success, the course's group conversation.
    /// </summary>
    public class CourseInfo
    {
        public CourseResult Result { get; }

        public LocalChatTable ChatTable { get; }

        public ChannelInfo PushChannel { get; }

        public ChannelInfo PullChannel { get; }

        public CourseInfo(CourseResult result, LocalChatTable chatTable = null, ChannelInfo pushChannel = null, ChannelInfo pullChannel = null)
        {
            Result = result;
            ChatTable = chatTable;
            PushChannel = pushChannel;
            PullChannel = pullChannel;
        }
    }
}
