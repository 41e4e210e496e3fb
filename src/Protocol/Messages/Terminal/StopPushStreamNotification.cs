/*
 * Tells a terminal to stop pushing streams for a given terminal id and user id. It builds or reads
 * the two tagged strings, and Convert returns null unless the tag is StopPushStreamNotification.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal
{
    public class StopPushStreamNotification : DictionaryMessage
    {
        public string TerminalId { get; }

        public string UserId { get; }

        public StopPushStreamNotification(string terminalId, string userId)
            : base(TerminalVideoTags.StopPushStreamNotification)
        {
            TerminalId = terminalId;
            UserId = userId;

            AddMessage(TerminalVideoTags.TerminalId, new StringElement(TerminalId));
            AddMessage(TerminalVideoTags.UserId, new StringElement(UserId));
        }

        /// <summary>
        /// Reads the same two tags the public constructor writes.
        /// </summary>
        private StopPushStreamNotification(Message message)
            : base(message)
        {
            TerminalId = GetElement<StringElement>(TerminalVideoTags.TerminalId).Value;
            UserId = GetElement<StringElement>(TerminalVideoTags.UserId).Value;
        }

        /// <summary>
        ///     转换
        /// </summary>
        /// <param name="message">信息</param>
        /// <returns>停止推送</returns>
        public static StopPushStreamNotification Convert(Message message)
        {
            // A null result means the message was some other kind.
            if (message.Tag != TerminalVideoTags.StopPushStreamNotification)
                return null;
            return new StopPushStreamNotification(message);
        }
    }
}
