/*
 * Builds and parses a client request that carries a course ID, a LiveMode and an active flag. The
 * public constructor stores the three values and writes each one as a tagged element under the
 * ChangeLiveActiveRequest tag. Convert checks an incoming Message's tag and, if it matches, the
 * private constructor reads the same three elements back by tag.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    class ChangeLiveActiveRequest : ClientRequestMessage
    {
        public string CourseId { get; }
        public LiveMode LiveMode { get; }
        public bool IsActive { get; }


        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="courseId">Course Id</param>
        /// <param name="liveMode">Live Mode</param>
        /// <param name="isActive">Is active</param>
        public ChangeLiveActiveRequest(string courseId, LiveMode liveMode, bool isActive)
            : base(TrainingTags.ChangeLiveActiveRequest)
        {
            CourseId = courseId;
            LiveMode = liveMode;
            IsActive = isActive;

            // LiveMode is written as its integer value and cast back when parsed, so both ends
            // must use the same enum numbering. A C# enum cast keeps any integer, even one outside
            // the defined members.
            AddMessage(TrainingTags.LiveMode, new IntegerElement((int)LiveMode));
            AddMessage(TrainingTags.IsActive, new BoolElement(IsActive));
            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
        }


        /// <summary>
        /// 由一条Message构造的构造方法。
        /// </summary>
        /// <param name="message">完整的数据包。</param>
        private ChangeLiveActiveRequest(Message message)
            : base(message)
        {
            // Elements are looked up by tag, so reading them in a different order from the one
            // they were added in is fine.
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            LiveMode = (LiveMode) GetElement<IntegerElement>(TrainingTags.LiveMode).Value;
            IsActive = GetElement<BoolElement>(TrainingTags.IsActive).Value;
        }

        /// <summary>
        /// 转换器，用于从一个Message对象得到一个ChangeLiveActiveRequest对象。
        /// </summary>
        /// <param name="message">有效的Message对象</param>
        /// <returns>如果解析成功，则返回一个ChangeLiveActiveRequest对象，否则，返回null</returns>
        public static ChangeLiveActiveRequest Convert(Message message)
        {
            // A message with any other tag yields null rather than an exception, so a caller can
            // try converters in turn.
            if (message.Tag != TrainingTags.ChangeLiveActiveRequest)
                return null;

            return new ChangeLiveActiveRequest(message);
        }
    }
}
