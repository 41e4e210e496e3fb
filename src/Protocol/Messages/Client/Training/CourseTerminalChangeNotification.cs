/*
 * Reports that a course's terminal was changed, carrying the course ID, the course's new deputy
 * channel and the live mode as a ChannelDescription. It is laid out like
 * CourseStartedNotification: the channel is nested as a whole ChannelMessage and the mode sits
 * under a top-level ChannelDescription tag. Convert checks the CourseTerminalChangeNotification
 * tag, and the private constructor reads the three values back.
 */
using System;
using System.Text;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 课程终端变更通知。
    /// </summary>
    class CourseTerminalChangeNotification : DictionaryMessage
    {
        #region 属性

        /// <summary>
        /// 获取切换成功的课程ID。
        /// </summary>
        public string CourseId { get; }

        /// <summary>
        /// 获取切换成功的课程新的辅助直播通道。
        /// </summary>
        public ChannelMessage DeputyChannel { get; }

        /// <summary>
        /// 课程直播方式。
        /// </summary>
        public ChannelDescription CourseLiveMode { get; }

        #endregion

        #region 构造函数及相关方法

        /// <summary>
        /// 构造方法
        /// </summary>
        /// <param name="courseId"></param>
        /// <param name="deputyChannel"></param>
        /// <param name="courseLiveMode"></param>
        public CourseTerminalChangeNotification(string courseId, ChannelMessage deputyChannel, ChannelDescription courseLiveMode)
            : base(TrainingTags.CourseTerminalChangeNotification)
        {
            CourseId = courseId;
            DeputyChannel = deputyChannel;
            CourseLiveMode = courseLiveMode;

            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            // Only the deputy channel travels here, nested and later found under the
            // ChannelMessage tag. CourseChannelMessage instead carries a list holding both the
            // main and the deputy channel.
            AddMessage(DeputyChannel);
            // The mode is written from the CourseLiveMode property as its integer value, under a
            // tag that the nested channel also uses internally for its own description.
            AddMessage(TrainingTags.ChannelDescription, new IntegerElement((int)CourseLiveMode));
        }

        /// <summary>
        /// 构建一个CourseTerminalChangeNotification实例。
        /// </summary>
        /// <param name="message">用于构建CourseTerminalChangeNotification实例的Message对象。</param>
        private CourseTerminalChangeNotification(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            // ChannelMessage.Convert returns null if the nested message has another tag, so
            // DeputyChannel can be null after parsing.
            DeputyChannel = ChannelMessage.Convert(GetMessage(TrainingTags.ChannelMessage));
            CourseLiveMode = (ChannelDescription)GetElement<IntegerElement>(TrainingTags.ChannelDescription).Value;
        }

        /// <summary>
        /// 作为被动转换函数，由Message构建CourseTerminalChangeNotification对象。
        /// </summary>
        /// <param name="message">用于构建CourseTerminalChangeNotification实例的Message对象。</param>
        /// <returns>如果解析成功，则返回一个CourseTerminalChangeNotification对象，否则，返回null。</returns>
        public static CourseTerminalChangeNotification Convert(Message message)
        {
            // Returns null for other tags before any element is read.
            if (message.Tag != TrainingTags.CourseTerminalChangeNotification)
                return null;
            return new CourseTerminalChangeNotification(message);
        }

        #endregion
    }
}
