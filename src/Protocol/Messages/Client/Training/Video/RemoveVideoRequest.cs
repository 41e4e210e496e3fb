/*
 * Asks to remove one video by id. The public constructor writes the id under VideoTags.Id, and the
 * protected message constructor reads it back from that key. Convert is the public way in from a
 * received message and returns null unless the tag is RemoveVideoRequest.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 根据视频id删除视频条目数据请求。
    /// </summary>
    public class RemoveVideoRequest : ClientRequestMessage
    {
        /// <summary>
        /// 视频的Id。
        /// </summary>
        public string Id { get; }

        /// <summary>
        /// 初始化RemoveVideoRequest类的新实例。
        /// </summary>
        /// <param name="id">视频的Id。</param>
        public RemoveVideoRequest(string id)
            : base(VideoTags.RemoveVideoRequest)
        {
            this.Id = id;
            this.AddMessage(VideoTags.Id, new StringElement(id));
        }

        /// <summary>
        /// 根据消息初始化RemoveVideoRequest类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        protected RemoveVideoRequest(Message message)
            : base(message)
        {
            // The protected constructor does no tag check of its own; Convert performs it before
            // calling here.
            this.Id = this.GetElement<StringElement>(VideoTags.Id).Value;
        }

        /// <summary>
        /// 将消息转换为RemoveVideoRequest。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>RemoveVideoRequest。</returns>
        public static RemoveVideoRequest Convert(Message message)
        {
            // Any other tag falls through to null.
            if (message.Tag == VideoTags.RemoveVideoRequest)
            {
                return new RemoveVideoRequest(message);
            }


            return null;
        }
    }
}
