/*
 * Announces that a course has started, carrying the course ID, one channel to pull or push, and
 * the course live mode as a ChannelDescription. The channel is nested as a whole ChannelMessage,
 * while the live mode is written under a top-level ChannelDescription tag, separate from the
 * channel's own description. Convert checks the CourseStartedNotification tag before the private
 * constructor reads the three values back.
 */
using System;
using System.Text;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 课程开始通知。
    /// </summary>
    class CourseStartedNotification : DictionaryMessage
    {
        #region 属性

        /// <summary>
        /// 课程ID。
        /// </summary>
        public string CourseId { get; }

        /// <summary>
        /// 具体的直播通道信息。
        /// </summary>
        public ChannelMessage Channel { get; }

        /// <summary>
        /// 课程直播方式。
        /// </summary>
        public ChannelDescription CourseLiveMode { get; }

        #endregion

        #region 构造函数及相关方法

        /// <summary>
        /// 构造方法。
        /// </summary>
        /// <param name="courseId">课程ID。</param>
        /// <param name="channel">新课程被通知方要拉或推送的通道。</param>
        /// <param name="courseLiveMode">课程直播的数据源模式</param>
        public CourseStartedNotification(string courseId, ChannelMessage channel, ChannelDescription courseLiveMode)
            : base(TrainingTags.CourseStartedNotification)
        {
            CourseId = courseId;
            Channel = channel;
            CourseLiveMode = courseLiveMode;

            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            // The channel is added as a nested message and found again under the ChannelMessage
            // tag when parsed.
            AddMessage(Channel);
            // The same ChannelDescription tag also appears inside the nested channel, but that
            // value belongs to the channel's own elements. This one is read from the outer
            // message.
            AddMessage(TrainingTags.ChannelDescription, new IntegerElement((int)courseLiveMode));
        }

        /// <summary>
        /// 由Message构建的构造方法。
        /// </summary>
        /// <param name="message"></param>
        private CourseStartedNotification(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            // ChannelMessage.Convert returns null if the nested message carries another tag, so
            // Channel can be null after parsing.
            Channel = ChannelMessage.Convert(GetMessage(TrainingTags.ChannelMessage));
            CourseLiveMode = (ChannelDescription)GetElement<IntegerElement>(TrainingTags.ChannelDescription).Value;
        }

        /// <summary>
        /// 被动转换方法。
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static CourseStartedNotification Convert(Message message)
        {
            // A mismatched tag gives null instead of a parsed object.
            if (message.Tag != TrainingTags.CourseStartedNotification)
                return null;

            return new CourseStartedNotification(message);
        }

        #endregion
    }
}
