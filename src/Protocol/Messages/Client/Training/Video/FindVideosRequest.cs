/*
 * Asks for videos that match a filter, with no user id; the filter message is the only content.
 * The constructor nests the filter under its own tag. The protected message constructor is reached
 * through Convert after a tag check. It looks the filter up under VideoTags.VideoFilter and passes
 * it to FindVideoFilterMessage.Convert.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Client.Teaching;

namespace Alsaren.miviVel.Protocol.Messages.Client.Training.Video
{
    /// <summary>
    /// 请求按过滤器查找视频
    /// </summary>
    public class FindVideosRequest : ClientRequestMessage
    {
        /// <summary>
        /// 查找视频的过滤条件。
        /// </summary>
        public FindVideoFilterMessage VideoFilter { get; }

        /// <summary>
        /// 请求按过滤器查找视频，构造函数
        /// </summary>
        /// <param name="videoFilter">过滤条件</param>
        public FindVideosRequest(FindVideoFilterMessage videoFilter)
            : base(VideoTags.FindVideosRequest)
        {
            VideoFilter = videoFilter;
            // No key is given here. The reader finds the filter under VideoTags.VideoFilter, so
            // the filter message must carry that tag.
            AddMessage(videoFilter);
        }

        /// <summary>
        /// 根据消息初始化FindVideosRequest类的新实例。
        /// </summary>
        /// <param name="message">转换得到的消息。</param>
        protected FindVideosRequest(Message message)
            : base(message)
        {
            VideoFilter = FindVideoFilterMessage.Convert(GetMessage(VideoTags.VideoFilter));
        }

        /// <summary>
        /// 将消息转换为FindVideosRequest。
        /// </summary>
        /// <param name="message">消息。</param>
        /// <returns>FindVideosRequest。</returns>
        public static FindVideosRequest Convert(Message message)
        {  
            // Any other tag gives null.
            if (message.Tag == VideoTags.FindVideosRequest)
            {
                return new FindVideosRequest(message);
            }
            return null;
        }
    }
}
