using System;
using System.Linq;
using System.Text;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 课程通道信息，具体的CourseChannel与一门课程绑定，包含对应课程的上课直播方式，以及课程的视音频（摄像机、屏幕、终端）的通道信息。
    /// </summary>
    class CourseChannelMessage : DictionaryMessage
    {
        #region 属性

        /// <summary>
        /// 获取课程Id。
        /// </summary>
        public string CourseId { get; }

        /// <summary>
        /// 获取主直播通道。
        /// </summary>
        public ChannelMessage MainChannel { get; }

        /// <summary>
        /// 获取终端辅助直播通道。
        /// </summary>
        public ChannelMessage DeputyChannel { get; }

        #endregion

        #region 构造函数及相关方法

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="courseId">课程ID。</param>
        /// <param name="mainChannel">课程主通道。</param>
        /// <param name="deputyChannel">课程终端辅通道。</param>
        /// <param name="tag">Message对象的Tag，CourseChannelMessage的子类必须传一个其场景所对应的Tag。</param>
        protected CourseChannelMessage(string courseId, ChannelMessage mainChannel, ChannelMessage deputyChannel, MessageTag tag)
            : base(tag)
        {
            // Base for the push and pull start notices. Each subclass supplies its own tag through
            // the constructor.
            CourseId = courseId;
            MainChannel = mainChannel;
            DeputyChannel = deputyChannel;

            AddMessage(TrainingTags.CourseId, new StringElement(CourseId));
            // Both channels go into one list under the Channels tag. The reader tells them apart
            // by their Description, not by their position in the list.
            var list = new ListElement();
            list.AddMessage(MainChannel);
            list.AddMessage(DeputyChannel);
            AddMessage(TrainingTags.Channels, list);
        }

        /// <summary>
        /// 构造方法。
        /// </summary>
        /// <param name="message">有效的Message对象。</param>
        protected CourseChannelMessage(Message message)
            : base(message)
        {
            CourseId = GetElement<StringElement>(TrainingTags.CourseId).Value;
            // A channel whose Description is neither DeskChannel nor TerminalChannel is skipped.
            // If no channel matches, that property stays null.
            foreach (var channel in GetElement<ListElement>(TrainingTags.Channels).Value.Select(ChannelMessage.Convert).ToList())
            {
                // When two channels share a description, the later one in the list replaces the
                // earlier one.
                if (channel.Description == ChannelDescription.DeskChannel)
                    MainChannel = channel;
                if (channel.Description == ChannelDescription.TerminalChannel)
                    DeputyChannel = channel;
            }
        }

        #endregion
    }
}
