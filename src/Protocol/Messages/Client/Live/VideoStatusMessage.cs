/*
 * Reports the outcome of opening video: a status, plus the terminal's login source and channel
 * details. One constructor writes only the status. The other also writes the login source and
 * nests the ChannelInfoMessage. The parsing constructor reads the source and channel only when the
 * status is Success.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Live
{
    public class VideoStatusMessage : DictionaryMessage
    {
        public OpenVideoStatus Status { get; }

        public ChannelInfoMessage Channel { get; }

        public LoginSource TerminalSource { get; }

        public VideoStatusMessage(OpenVideoStatus status) : base(LiveVideoTags.VideoStatusMessage)
        {
            Status = status;
            AddMessage(LiveVideoTags.OpenVideoStatus, new IntegerElement((int) Status));
        }

        public VideoStatusMessage(OpenVideoStatus status, LoginSource terminalSource,
            ChannelInfoMessage channel) : base(LiveVideoTags.VideoStatusMessage)
        {
            Status = status;
            TerminalSource = terminalSource;
            Channel = channel;
            AddMessage(LiveVideoTags.OpenVideoStatus, new IntegerElement((int) Status));
            AddMessage(LiveVideoTags.LoginSource, new IntegerElement((int) TerminalSource));
            // The channel is added without an explicit tag; the parsing constructor finds it under
            // LiveVideoTags.ChannelInfoMessage.
            AddMessage(Channel);
        }

        private VideoStatusMessage(Message message) : base(message)
        {
            Status = (OpenVideoStatus) GetElement<IntegerElement>(LiveVideoTags.OpenVideoStatus).Value;
            // For any status other than Success, Channel stays null and TerminalSource keeps its
            // enum default, and neither element is looked up.
            if (Status == OpenVideoStatus.Success)
            {
                Channel = ChannelInfoMessage.Convert(GetMessage(LiveVideoTags.ChannelInfoMessage));
                TerminalSource = (LoginSource) GetElement<IntegerElement>(LiveVideoTags.LoginSource).Value;
            }
        }

        public static VideoStatusMessage Convert(Message message)
        {
            return message.Tag != LiveVideoTags.VideoStatusMessage ? null : new VideoStatusMessage(message);
        }
    }
}
