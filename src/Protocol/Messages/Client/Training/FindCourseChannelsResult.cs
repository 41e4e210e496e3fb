/*
 * Answers a channel query. The base class takes the course id, the main and deputy channels and
 * this message's tag, and this class adds the live mode as an int under
 * TrainingTags.ChannelDescription.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.IUS.Common.Transfer;

    using Alsaren.miviVel.Protocol.Infrastructures;

    internal class FindCourseChannelsResult : CourseChannelMessage
    {
        public ChannelDescription CourseLiveMode { get; }

        public FindCourseChannelsResult(string courseId, ChannelMessage mainChannel, ChannelMessage deputyChannel, ChannelDescription courseLiveMode)
            : base(courseId, mainChannel, deputyChannel, TrainingTags.FindCourseChannelsResult)
        {
            CourseLiveMode = courseLiveMode;
            AddMessage(TrainingTags.ChannelDescription, new IntegerElement((int)CourseLiveMode));
        }

        FindCourseChannelsResult(Message message)
            : base(message)
        {
            // The stored int is cast back to ChannelDescription, and that cast succeeds for any
            // int, whether or not it names a member.
            CourseLiveMode = (ChannelDescription)GetElement<IntegerElement>(TrainingTags.ChannelDescription).Value;
        }

        public new static FindCourseChannelsResult Convert(Message message)
        {
            if (message.Tag != TrainingTags.FindCourseChannelsResult)
                return null;

            return new FindCourseChannelsResult(message);
        }
    }
}
