/*
 * Tells a user to start pulling a course's streams. It reuses CourseChannelMessage for the course
 * ID and the main and deputy channels and only fixes the CourseStartPullNotification tag. Convert
 * checks that tag before parsing, but the Message constructor is public, so it can also be called
 * without that check.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 课程开始拉流通知。用户端收到此消息，要从视频中心的流分发服务器拉流。
    /// </summary>
    class CourseStartPullNotification : CourseChannelMessage
    {
        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="courseId">课程ID。</param>
        /// <param name="mainChannel">课程主直播通道。</param>
        /// <param name="deputyChannel">课程终端辅助直播通道。</param>
        public CourseStartPullNotification(string courseId, ChannelMessage mainChannel, ChannelMessage deputyChannel)
            : base(courseId, mainChannel, deputyChannel, TrainingTags.CourseStartPullNotification)
        {
        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        /// <param name="message">有效的Message对象。</param>
        public CourseStartPullNotification(Message message)
            : base(message)
        {
        }

       /// <summary>
       /// 被动转换函数。
       /// </summary>
       /// <param name="message">有效的Message对象。</param>
       /// <returns>解析成功返回CourseStartPullNotification，否则返回null。</returns>
        public static CourseStartPullNotification Convert(Message message)
        {
            // On a tag match, the base class does the parsing and assigns channels by their
            // Description: DeskChannel becomes MainChannel and TerminalChannel becomes
            // DeputyChannel.
            if (message.Tag != TrainingTags.CourseStartPullNotification)
                return null;

            return new CourseStartPullNotification(message);
        }
    }
}
