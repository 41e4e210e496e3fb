/*
 * Tells a user to start pushing a course's streams, carrying the course ID and the main and deputy
 * channels through CourseChannelMessage under the CourseStartPushNotification tag. Its Message
 * constructor is private, so parsing goes only through Convert, which returns null for any other
 * tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 用户端收到此消息，要向视频中心的流分发服务器推流。
    /// </summary>
    class CourseStartPushNotification : CourseChannelMessage
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="courseId">课程ID。</param>
        /// <param name="mainChannel">课程主直播通道。</param>
        /// <param name="deputyChannel">课程终端辅助直播通道（用于用户的视音频上传）。</param>
        public CourseStartPushNotification(string courseId, ChannelMessage mainChannel, ChannelMessage deputyChannel)
            : base(courseId, mainChannel, deputyChannel, TrainingTags.CourseStartPushNotification)
        {
        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        /// <param name="message">有效的Message对象。</param>
        private CourseStartPushNotification(Message message)
            : base(message)
        {
        }
        
        /// <summary>
        /// 被动转换函数。
        /// </summary>
        /// <param name="message">有效的Message对象。</param>
        /// <returns>解析成功返回CourseStartPushNotification，否则返回null。</returns>
        public static CourseStartPushNotification Convert(Message message)
        {
            // Parsing is done by the base constructor. If the list holds no TerminalChannel entry,
            // DeputyChannel stays null, and the same holds for MainChannel without a DeskChannel
            // entry.
            if (message.Tag != TrainingTags.CourseStartPushNotification)
                return null;

            return new CourseStartPushNotification(message);
        }
    }
}
