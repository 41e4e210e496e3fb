/*
 * Returns the videos that matched a filter as one list element of UploadVideoMessage entries under
 * VideoTags.UploadVideoMessages. The value constructor adds them in order. The message constructor
 * rebuilds them with UploadVideoMessage.Convert, which gives null for an entry with another tag.
 * Convert wraps a message only when its tag is FindVideosResult.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 按过滤器查找视频的返回结果
    /// </summary>
    public class FindVideosResult : DictionaryMessage
    {
        /// <summary>
        /// 视频消息列表。
        /// </summary>
        public IReadOnlyList<UploadVideoMessage> VideoMessages { get; }

        /// <summary>
        /// 初始化FindVideosResult类的新实例。
        /// </summary>
        /// <param name="videoMessages">视频消息列表</param>
        public FindVideosResult(IReadOnlyList<UploadVideoMessage> videoMessages)
            : base(VideoTags.FindVideosResult)
        {
            VideoMessages = videoMessages;
            var list = new ListElement();
            // A null videoMessages throws here. Passing an empty list for no matches round-trips
            // as an empty VideoMessages.
            foreach (var msg in videoMessages)
            {
                list.AddMessage(msg);
            }
            AddMessage(VideoTags.UploadVideoMessages, list);
        }

        /// <summary>
        /// 根据消息初始化FindVideosResult类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        public FindVideosResult(Message message)
            : base(message)
        {
            VideoMessages = GetElement<ListElement>(VideoTags.UploadVideoMessages).Value
                .Select(UploadVideoMessage.Convert).ToList();
        }

        /// <summary>
        /// 将消息转换为FindVideosResult。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>FindVideosResult。</returns>
        public static FindVideosResult Convert(Message message)
        {
            // Both constructors are public, so building from a message directly skips this tag
            // check.
            if (message.Tag == VideoTags.FindVideosResult)
            {
                return new FindVideosResult(message);
            }
            return null;
        }
    }
}
