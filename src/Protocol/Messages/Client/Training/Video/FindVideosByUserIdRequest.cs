/*
 * Asks for one user's videos, narrowed by a filter message, as an internal client request. The
 * value constructor writes the user id under VideoTags.UserId and nests the whole filter message.
 * The protected message constructor is reached through Convert after a tag check. It reads the id
 * back and looks up the nested filter under VideoTags.VideoFilter.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Teaching;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 根据用户ID查找视频请求。
    /// </summary>
    internal class FindVideosByUserIdRequest : ClientRequestMessage
    {
        /// <summary>
        /// 用户Id。
        /// </summary>
        public string UserId { get;}
        /// <summary>
        /// 查找视频的过滤条件。
        /// </summary>
        public FindVideoFilterMessage VideoFilter { get; }

        /// <summary>
        /// 根据用户ID查找视频请求的构造函数。
        /// </summary>
        /// <param name="userId">用户Id。</param>
        /// <param name="videoFilter">查找视频的过滤条件。</param>
        public FindVideosByUserIdRequest(string userId, FindVideoFilterMessage videoFilter)
            : base(VideoTags.FindVideosByUserIdRequest)
        {
            this.UserId = userId;
            this.VideoFilter = videoFilter;

            this.AddMessage(VideoTags.UserId, new StringElement(userId));
            // The filter is added as a nested message with no key given here. The reader looks it
            // up under VideoTags.VideoFilter, so the filter message must carry that tag for the
            // round trip to work.
            this.AddMessage(videoFilter);            
        }

        /// <summary>
        /// 根据消息初始化FindVideosByUserIdRequest类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        protected FindVideosByUserIdRequest(Message message)
            : base(message)
        {
            this.UserId = this.GetElement<StringElement>(VideoTags.UserId).Value;
            // The nested message goes through FindVideoFilterMessage.Convert, and its result is
            // stored as is.
            this.VideoFilter = FindVideoFilterMessage.Convert(this.GetMessage(VideoTags.VideoFilter));
        }

        /// <summary>
        /// 将消息转换为FindVideosByUserIdRequest。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>FindVideosByUserIdRequest。</returns>
        public static FindVideosByUserIdRequest Convert(Message message)
        {
			// Any other tag gives null, so callers must check the result.
			if(message.Tag == VideoTags.FindVideosByUserIdRequest)
            {
                return new FindVideosByUserIdRequest(message);
            }
            return null;
        }
    }
}
