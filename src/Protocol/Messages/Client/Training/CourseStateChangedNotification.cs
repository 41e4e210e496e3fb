/*
 * Announces a course's new CourseState. The public constructor writes the course ID and the state,
 * as its integer value, under the CourseStateChangedNotification tag. Convert checks that tag, and
 * the private constructor reads both values back, casting the integer to CourseState.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 课程状态变更通知。
    /// </summary>
    class CourseStateChangedNotification : DictionaryMessage
    {
        /// <summary>
        /// 获取状态发生改变的课程ID。
        /// </summary>
        public string CourseId { get; }

        /// <summary>
        /// 获取改变后的课程状态。
        /// </summary>
        public CourseState State { get; }

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="courseId"></param>
        /// <param name="state"></param>
        public CourseStateChangedNotification(string courseId, CourseState state)
            : base(TrainingTags.CourseStateChangedNotification)
        {
            CourseId = courseId;
            State = state;

            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            // CourseMessage writes its state under this same State tag as an int, so both messages
            // use the same numbering for CourseState.
            AddMessage(TrainingTags.State, new IntegerElement((int)State));
        }

        /// <summary>
        /// 构建一个CourseStateChangedNotification实例。
        /// </summary>
        /// <param name="message">用于构建CourseStateChangedNotification实例的Message对象。</param>
        private CourseStateChangedNotification(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            // The cast accepts any int, so an undefined number arrives as an unnamed CourseState
            // value rather than failing.
            State = (CourseState)GetElement<IntegerElement>(TrainingTags.State).Value;
        }

        /// <summary>
        /// 作为被动转换函数，由Message构建CourseStateChangedNotification对象。
        /// </summary>
        /// <param name="message">用于构建CourseStateChangedNotification实例的Message对象。</param>
        /// <returns>如果解析成功，则返回一个CourseStateChangedNotification对象，否则，返回null。</returns>
        public static CourseStateChangedNotification Convert(Message message)
        {
            // A mismatched tag gives null, not an exception.
            if (message.Tag != TrainingTags.CourseStateChangedNotification)
                return null;
            return new CourseStateChangedNotification(message);
        }
    }
}
