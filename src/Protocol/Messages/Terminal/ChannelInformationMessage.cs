/*
 * Describes one video channel by id, url and a ChannelDescription, tagged
 * ChannelInformationMessage. The public constructor stores the values and adds them as tagged
 * elements. The private constructor reads them back, and Convert returns null unless the tag
 * matches. StartPushStreamNotification puts these messages in its channel list, decodes them with
 * Convert and uses ChannelDescription to tell the main channel from the deputy one.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Terminal
{
    public class ChannelInformationMessage : DictionaryMessage
    {
        public string ChannelId { get; }

        public string Url { get; }

        public ChannelDescription ChannelDescription { get; }

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="channelId">ID</param>
        /// <param name="url">地址</param>
        /// <param name="channelDescription">通道描述</param>
        public ChannelInformationMessage(string channelId, string url, ChannelDescription channelDescription)
            : base(TerminalVideoTags.ChannelInformationMessage)
        {
            ChannelId = channelId;
            Url = url;
            ChannelDescription = channelDescription;

            AddMessage(TerminalVideoTags.ChannelId, new StringElement(ChannelId));
            AddMessage(TerminalVideoTags.Url, new StringElement(Url));
            // The enum goes on the wire as its int value, and the reading side casts that int back
            // to ChannelDescription.
            AddMessage(TerminalVideoTags.ChannelDescription, new IntegerElement((int)ChannelDescription));
        }

        private ChannelInformationMessage(Message message)
            : base(message)
        {
            ChannelId = GetElement<StringElement>(TerminalVideoTags.ChannelId).Value;
            Url = GetElement<StringElement>(TerminalVideoTags.Url).Value;
            // A C# enum cast keeps any int, so a number that matches no ChannelDescription member
            // is kept as is rather than rejected.
            ChannelDescription = (ChannelDescription)GetElement<IntegerElement>(TerminalVideoTags.ChannelDescription).Value;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message">信息</param>
        /// <returns>通道信息</returns>
        public static ChannelInformationMessage Convert(Message message)
        {
            // Any other tag gives null, and a caller reading ChannelDescription from that null
            // result throws.
            if (message.Tag != TerminalVideoTags.ChannelInformationMessage)
                return null;
            return new ChannelInformationMessage(message);
        }
    }
}
