/*
 * Tells a terminal to start pushing streams. It carries terminal id, user id, the user's
 * LoginSource and two ChannelInformationMessage entries inside a list element. The public
 * constructor writes the main channel first and the deputy channel second. The private constructor
 * does not rely on that order: it decodes each list entry and assigns it by its
 * ChannelDescription. Convert returns null for any other tag.
 */
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Terminal
{
    public class StartPushStreamNotification : DictionaryMessage
    {
        public string TerminalId { get; }

        public string UserId { get; }

        public LoginSource UserSource { get; }

        public ChannelInformationMessage MainChannelMessage { get; }

        public ChannelInformationMessage DeputyChannelMessage { get; }

        /// <summary>
        ///     构造函数
        /// </summary>
        /// <param name="terminalId">终端ID</param>
        /// <param name="userId">用户ID</param>
        /// <param name="userSource">登陆来源</param>
        /// <param name="mainChannelMessage">终端通道</param>
        /// <param name="deputyChannelMessage">采集设备通道</param>
        public StartPushStreamNotification(string terminalId, string userId, LoginSource userSource,
            ChannelInformationMessage mainChannelMessage,
            ChannelInformationMessage deputyChannelMessage)
            : base(TerminalVideoTags.StartPushStreamNotification)
        {
            TerminalId = terminalId;
            UserId = userId;
            UserSource = userSource;
            MainChannelMessage = mainChannelMessage;
            DeputyChannelMessage = deputyChannelMessage;

            AddMessage(TerminalVideoTags.TerminalId, new StringElement(TerminalId));
            AddMessage(TerminalVideoTags.UserId, new StringElement(UserId));
            AddMessage(TerminalVideoTags.UserSource, new IntegerElement((int)UserSource));

            // The order is main then deputy, but decoding ignores the order and matches entries by
            // ChannelDescription.
            var channelsElement = new ListElement();
            channelsElement.AddMessage(MainChannelMessage);
            channelsElement.AddMessage(DeputyChannelMessage);
            AddMessage(TerminalVideoTags.Channels, channelsElement);
        }

        private StartPushStreamNotification(Message message)
            : base(message)
        {
            TerminalId = GetElement<StringElement>(TerminalVideoTags.TerminalId).Value;
            UserId = GetElement<StringElement>(TerminalVideoTags.UserId).Value;
            UserSource = (LoginSource)GetElement<IntegerElement>(TerminalVideoTags.UserSource).Value;

            // For example, a list of a CameraChannel entry followed by a TerminalChannel entry
            // still gives Main as the TerminalChannel entry and Deputy as the CameraChannel entry.
            // If two entries share a description, the later one wins. If no entry has a given
            // description, its property stays null. An entry whose tag is not
            // ChannelInformationMessage gives null from Convert, and reading its
            // ChannelDescription then throws.
            foreach (
                var msg in
                    GetElement<ListElement>(TerminalVideoTags.Channels)
                        .Value.Select(ChannelInformationMessage.Convert)
                        .ToList())
            {
                if (msg.ChannelDescription == ChannelDescription.TerminalChannel)
                    MainChannelMessage = msg;
                if (msg.ChannelDescription == ChannelDescription.CameraChannel)
                    DeputyChannelMessage = msg;
            }
        }

        /// <summary>
        ///     转换
        /// </summary>
        /// <param name="message">信息</param>
        /// <returns>推送的信息</returns>
        public static StartPushStreamNotification Convert(Message message)
        {
            if (message.Tag != TerminalVideoTags.StartPushStreamNotification)
                return null;
            return new StartPushStreamNotification(message);
        }
    }
}
