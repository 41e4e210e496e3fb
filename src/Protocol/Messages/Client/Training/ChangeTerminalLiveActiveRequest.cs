/*
 * Carries a client request naming a course, a live data source type and a terminal ID, plus two
 * flags: whether live is active and whether to switch terminal. The public constructor copies the
 * five values into read-only properties and adds each one as a tagged element. Convert accepts
 * only messages tagged ChangeTerminalLiveActiveRequest and passes them to the private constructor,
 * which reads all five back by tag.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class ChangeTerminalLiveActiveRequest : ClientRequestMessage
    {
        public string CourseId { get; }
        public LiveDataSourceType LiveDataSourceType { get; }
        public string TerminalId { get; }
        public bool IsActive { get; }
        public bool IsSwitchTerminal { get; }




        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="courseId">Course Id</param>
        /// <param name="liveDataSourceType">Live data source type</param>
        /// <param name="terminalId">Terminal Id</param>
        /// <param name="isActive">Is active</param>
        /// <param name="isSwitchTerminal">Is switch terminal</param>
        public ChangeTerminalLiveActiveRequest(string courseId, LiveDataSourceType liveDataSourceType,
            string terminalId, bool isActive, bool isSwitchTerminal)
            : base(TrainingTags.ChangeTerminalLiveActiveRequest)
        {
            CourseId = courseId;
            LiveDataSourceType = liveDataSourceType;
            TerminalId = terminalId;
            IsActive = isActive;
            IsSwitchTerminal = isSwitchTerminal;

            // Each value gets its own tag, which is the key the parsing constructor uses. The
            // order of these calls therefore has no effect on reading.
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            // The enum travels as an int; when parsed, the cast back to LiveDataSourceType keeps
            // whatever number arrived, defined member or not.
            AddMessage(TrainingTags.LiveDataSourceType, new IntegerElement((int)LiveDataSourceType));
            AddMessage(TrainingTags.TerminalId, new StringElement(TerminalId));
            AddMessage(TrainingTags.IsActive, new BoolElement(IsActive));
            AddMessage(TrainingTags.IsSwitchTerminal, new BoolElement(IsSwitchTerminal));
        }

        /// <summary>
        /// 由一条Message构造的构造方法。
        /// </summary>
        /// <param name="message">完整的数据包。</param>
        private ChangeTerminalLiveActiveRequest(Message message)
            : base(message)
        {
            // Each GetElement call asks for the element type that the public constructor wrote
            // under that tag: strings for the IDs, an integer for the source type and bools for
            // the two flags.
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            LiveDataSourceType = (LiveDataSourceType)GetElement<IntegerElement>(TrainingTags.LiveDataSourceType).Value;
            TerminalId = GetElement<StringElement>(TrainingTags.TerminalId).Value;
            IsActive = GetElement<BoolElement>(TrainingTags.IsActive).Value;
            IsSwitchTerminal = GetElement<BoolElement>(TrainingTags.IsSwitchTerminal).Value;
        }

        /// <summary>
        /// 转换器，用于从一个Message对象得到一个ChangeTerminalLiveActiveRequest对象。
        /// </summary>
        /// <param name="message">有效的Message对象</param>
        /// <returns>如果解析成功，则返回一个ChangeTerminalLiveActiveRequest对象，否则，返回null</returns>
        public static ChangeTerminalLiveActiveRequest Convert(Message message)
        {
            // Returns null instead of throwing when the tag differs, leaving the caller free to
            // try another converter.
            if (message.Tag != TrainingTags.ChangeTerminalLiveActiveRequest)
                return null;

            return new ChangeTerminalLiveActiveRequest(message);
        }
    }
}
