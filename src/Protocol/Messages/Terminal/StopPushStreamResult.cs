/*
 * Reply to a stop-push notification holding only the terminal id. It is built on
 * ClientRequestMessage, not DictionaryMessage, and Convert returns null unless the tag is
 * StopPushStreamResult.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal
{
    public class StopPushStreamResult : ClientRequestMessage
    {
        public string TerminalId { get; }

        public StopPushStreamResult(string terminalId)
            : base(TerminalVideoTags.StopPushStreamResult)
        {
            TerminalId = terminalId;
            AddMessage(TerminalVideoTags.TerminalId, new StringElement(TerminalId));
        }

        /// <summary>
        /// Private, so a received message is decoded only through Convert after the tag check.
        /// </summary>
        private StopPushStreamResult(Message message)
            : base(message)
        {
            TerminalId = GetElement<StringElement>(TerminalVideoTags.TerminalId).Value;
        }

        /// <summary>
        ///     转换
        /// </summary>
        /// <param name="message">信息</param>
        /// <returns>停止推送的结果</returns>
        public static StopPushStreamResult Convert(Message message)
        {
            if (message.Tag != TerminalVideoTags.StopPushStreamResult)
                return null;
            return new StopPushStreamResult(message);
        }
    }
}
