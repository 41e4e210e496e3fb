/*
 * Defines the reply carrying a live service URL under the GetLiveServiceUrlResult tag. The public
 * constructor stores the URL as a string element. The protected constructor reads it back from a
 * received message. Since that constructor is protected, outside code parses through Convert,
 * which returns null when the tag does not match.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol;

namespace miviVel.Server.ServerProtocol.Live
{
    /// <summary>
    /// 获取LiveService的服务的相关数据
    /// </summary>
    internal class GetLiveServiceTestUrlResult : DictionaryMessage
    {
        public string LiveServiceUrl { get; }

        public GetLiveServiceTestUrlResult(string liveServiceUrl)
            : base(LiveVideoTags.GetLiveServiceUrlResult)
        {
            LiveServiceUrl = liveServiceUrl;
            AddMessage(LiveVideoTags.LiveServiceUrl, new StringElement(liveServiceUrl));
        }

        protected GetLiveServiceTestUrlResult(Message message)
            : base(message)
        {
            // The message is expected to hold a LiveServiceUrl string element, whose Value becomes
            // the property.
            LiveServiceUrl = GetElement<StringElement>(LiveVideoTags.LiveServiceUrl).Value;
        }

        public static GetLiveServiceTestUrlResult Convert(Message message)
        {
            return message.Tag != LiveVideoTags.GetLiveServiceUrlResult ? null : new GetLiveServiceTestUrlResult(message);
        }
    }
}
