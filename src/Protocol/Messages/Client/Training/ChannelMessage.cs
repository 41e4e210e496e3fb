/*
 * Describes one live-video channel: an ID, upload and download URLs, a ChannelDescription naming
 * which stream it is, and an active flag. It is built for sending, with each value added as a
 * tagged element under the ChannelMessage tag, and parsed back through Convert. Other messages
 * nest it: CourseChannelMessage and CourseMessage hold instances in a channels list, while
 * CourseStartedNotification and CourseTerminalChangeNotification embed one directly and recover it
 * with GetMessage and Convert.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training
{
    /// <summary>
    /// 代表一个通道。每个通道的每种直播模式都对应一个或多个通道，这些通道被统一包装到一个CourseChannel对象中。
    /// </summary>
    class ChannelMessage : DictionaryMessage
    {
        #region 属性

        /// <summary>
        /// 获取通道ID。
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// 获取获取客户端向视频服务器发送视频数据使用的URL。
        /// </summary>
        /// <value> The upload URL. </value>
        public string UpLoadUrl { get; }

        /// <summary>
        /// 获取客户端从视频服务器下载视频数据的使用的URL。
        /// </summary>
        /// <value> The download URL. </value>
        public string DownLoadUrl { get; }

        /// <summary>
        /// 获取或设置通道的描述（标记是摄像头/屏幕/终端的推/拉通道）。
        /// </summary>
        public ChannelDescription Description { get; set; }

        /// <summary>
        /// 获取或设置是否激活。
        /// </summary>
        public bool IsActive { get; set; }

        #endregion

        #region 构造函数及相关方法

        /// <summary>
        /// 构造函数。
        /// </summary>
        /// <param name="id">通道ID。</param>
        /// <param name="uploadUrl">获取客户端向视频服务器发送视频数据使用的URL。</param>
        /// <param name="downloadUrl">客户端从视频服务器下载视频数据的使用的URL。</param>
        /// <param name="description">通道的描述（标记是摄像头/屏幕/终端的推/拉通道）。</param>
        /// <param name="isActive">是否激活。</param>
        public ChannelMessage(string id, string uploadUrl, string downloadUrl, ChannelDescription description, bool isActive)
            : base(TrainingTags.ChannelMessage)
        {
            Id = id;
            UpLoadUrl = uploadUrl;
            DownLoadUrl = downloadUrl;
            // Description and IsActive have public setters, but their elements are created once
            // below from the values at that time. Changing these properties afterwards does not
            // alter what was added to the message.
            Description = description;
            IsActive = isActive;

            AddMessage(TrainingTags.Id, new StringElement(Id));
            AddMessage(TrainingTags.UpLoadUrl, new StringElement(UpLoadUrl));
            AddMessage(TrainingTags.DownLoadUrl, new StringElement(DownLoadUrl));
            // Description is sent as its integer value. CourseChannelMessage later compares this
            // value to DeskChannel and TerminalChannel to decide whether the channel is its main
            // or its deputy channel.
            AddMessage(TrainingTags.ChannelDescription, new IntegerElement((int)Description));
            AddMessage(TrainingTags.IsActive, new BoolElement(IsActive));
        }

        /// <summary>
        /// 由Message对象构建的构造器。
        /// </summary>
        /// <param name="message"></param>
        public ChannelMessage(Message message)
            : base(message)
        {
            // This constructor is public, unlike most in this folder, so a ChannelMessage can be
            // built from a Message without the tag check done in Convert.
            Id = GetElement<StringElement>(TrainingTags.Id).Value;
            UpLoadUrl = GetElement<StringElement>(TrainingTags.UpLoadUrl).Value;
            DownLoadUrl = GetElement<StringElement>(TrainingTags.DownLoadUrl).Value;
            Description = (ChannelDescription)GetElement<IntegerElement>(TrainingTags.ChannelDescription).Value;
            IsActive = GetElement<BoolElement>(TrainingTags.IsActive).Value;
        }

        /// <summary>
        /// 被动转换方法。
        /// </summary>
        /// <param name="message"></param>
        /// <returns></returns>
        public static ChannelMessage Convert(Message message)
        {
            // Convert returns null for other tags. Callers that map a list through it, such as
            // CourseMessage.ChannelDatas, can therefore get null entries.
            if (message.Tag != TrainingTags.ChannelMessage)
                return null;

            return new ChannelMessage(message);
        }

        #endregion
    }
}
