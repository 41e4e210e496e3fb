/*
 * Returns a user id together with the videos found for that user. The value constructor writes the
 * id, then nests every UploadVideoMessage, in order, in one list under
 * VideoTags.UploadVideoMessages. The protected message constructor is reached only through Convert
 * after a tag check. It reads the id back and rebuilds each video with UploadVideoMessage.Convert.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 根据用户ID查找视频结果。
    /// </summary>
    public class FindVideosByUserIdResult : DictionaryMessage
    {
        /// <summary>
        /// 用户Id。
        /// </summary>
        public string UserId { get; }
        /// <summary>
        /// 视频消息列表。
        /// </summary>
        public IReadOnlyList<UploadVideoMessage> VideoInfos { get; }
        /// <summary>
        /// 初始化FindVideosByUserIdResult类的新实例。
        /// </summary>
        /// <param name="userId">用户Id。</param>
        /// <param name="videoInfos">视频消息列表。</param>
        public FindVideosByUserIdResult(string userId, IReadOnlyList<UploadVideoMessage> videoInfos)
            : base(VideoTags.FindVideosByUserIdResult)
        {
            this.UserId = userId;
            this.AddMessage(VideoTags.UserId, new StringElement(userId));

            // Videos are added in the given order and read back in that order. An empty list
            // produces an empty list element and an empty VideoInfos on the receiving side. A null
            // videoInfos throws in the foreach.
            ListElement list = new ListElement();
            this.VideoInfos = videoInfos;
            foreach (var message in videoInfos)
            {
                list.AddMessage(message);
            }
            this.AddMessage(VideoTags.UploadVideoMessages, list);
        }

        /// <summary>
        /// 根据消息初始化FindVideosByUserIdResult类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        protected FindVideosByUserIdResult(Message message)
            : base(message)
        {
            this.UserId = this.GetElement<StringElement>(VideoTags.UserId).Value;
            // UploadVideoMessage.Convert gives null for an entry with another tag. It has no
            // try/catch, so an exception while reading one video is not caught there or here.
            this.VideoInfos = this.GetElement<ListElement>(VideoTags.UploadVideoMessages)
                .Value.Select(UploadVideoMessage.Convert).ToList();
        }

        /// <summary>
        /// 将消息转换为FindVideosByUserIdResult。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>FindVideosByUserIdResult。</returns>
        public static FindVideosByUserIdResult Convert(Message message)
        {
            // Any other tag gives null.
            if (message.Tag == VideoTags.FindVideosByUserIdResult)
            {
                return new FindVideosByUserIdResult(message);
            }
            return null;
        }
    }
}
