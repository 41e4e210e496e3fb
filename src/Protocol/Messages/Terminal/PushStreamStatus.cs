/*
 * Reports a StartPushStreamStatus for one channel, with both enums sent as int elements under the
 * PushStreamStatus tag. StartPushStreamResult collects these in its status list and decodes each
 * one through Convert.
 */
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Terminal
{
    public class PushStreamStatus : DictionaryMessage
    {
        public StartPushStreamStatus Status { get; }

        public ChannelDescription Description { get; }

        public PushStreamStatus(StartPushStreamStatus status, ChannelDescription description)
            : base(TerminalVideoTags.PushStreamStatus)
        {
            Status = status;
            Description = description;

            // The same ChannelDescription tag is used in ChannelInformationMessage, so one channel
            // kind reads the same in both messages.
            AddMessage(TerminalVideoTags.StartPushStreamStatus, new IntegerElement((int)Status));
            AddMessage(TerminalVideoTags.ChannelDescription, new IntegerElement((int)Description));
        }

        /// <summary>
        /// Public, so it can be built without Convert's tag check.
        /// </summary>
        public PushStreamStatus(Message message)
            : base(message)
        {
            Status = (StartPushStreamStatus)GetElement<IntegerElement>(TerminalVideoTags.StartPushStreamStatus).Value;
            Description =
                (ChannelDescription)GetElement<IntegerElement>(TerminalVideoTags.ChannelDescription).Value;
        }

        /// <summary>
        ///     转换
        /// </summary>
        /// <param name="message">信息</param>
        /// <returns>推送状态</returns>
        public static PushStreamStatus Convert(Message message)
        {
            if (message.Tag != TerminalVideoTags.PushStreamStatus)
                return null;
            return new PushStreamStatus(message);
        }
    }
}
