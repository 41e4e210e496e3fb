/*
 * Carries a change in a course terminal's live state: the course, the terminal, the live data
 * source type, and flags for whether the terminal is active and whether it is a switch terminal.
 * The five-argument constructor stores these values and adds each one as a tagged element for
 * sending. The private constructor rebuilds the same properties from a received Message by those
 * tags, and Convert is the public way to reach it.
 */
namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    using Alsaren.miviVel.Protocol.Infrastructures;
    using Alsaren.IUS.Common.Transfer;

    internal class CourseTerminalLiveStateChangedNotification : DictionaryMessage
    {
        public string CourseId { get; }
        public LiveDataSourceType LiveDataSourceType { get; }
        public string TerminalId { get; }
        public bool IsActive { get; }
        public bool IsSwitchTerminal { get; }

        public CourseTerminalLiveStateChangedNotification(string courseId, LiveDataSourceType liveDataSourceType, string terminalId, bool isActive, bool isSwitchTerminal)
            : base(TrainingTags.CourseTerminalLiveStateChangedNotification)
        {
            CourseId = courseId;
            LiveDataSourceType = liveDataSourceType;
            TerminalId = terminalId;
            IsActive = isActive;
            IsSwitchTerminal = isSwitchTerminal;

            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            // The enum travels as its int value. Reading casts it back, and C# accepts any int in
            // that cast, so a value with no named member still arrives without error.
            AddMessage(TrainingTags.LiveDataSourceType, new IntegerElement((int)LiveDataSourceType));
            AddMessage(TrainingTags.TerminalId, new StringElement(TerminalId));
            AddMessage(TrainingTags.IsActive, new BoolElement(IsActive));
            AddMessage(TrainingTags.IsSwitchTerminal, new BoolElement(IsSwitchTerminal));
        }

        CourseTerminalLiveStateChangedNotification(Message message)
            :base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            LiveDataSourceType = (LiveDataSourceType)GetElement<IntegerElement>(TrainingTags.LiveDataSourceType).Value;
            TerminalId = GetElement<StringElement>(TrainingTags.TerminalId).Value;
            IsActive = GetElement<BoolElement>(TrainingTags.IsActive).Value;
            IsSwitchTerminal = GetElement<BoolElement>(TrainingTags.IsSwitchTerminal).Value;
        }

        public new static CourseTerminalLiveStateChangedNotification Convert(Message message)
        {
            // A Message with any other tag yields null instead of an object, so callers must check
            // the result before using it.
            if (message.Tag != TrainingTags.CourseTerminalLiveStateChangedNotification)
                return null;

            return new CourseTerminalLiveStateChangedNotification(message);
        }
    }
}
