/*
 * Connection test request that carries only a terminal name, tagged TerminalConnectionTestRequest.
 * Convert returns null for other tags.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal
{
    class TerminalConnectionTestRequest : DictionaryMessage
    {
        public string TerminalName { get; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="terminalName">终端名称</param>
        public TerminalConnectionTestRequest(string terminalName) : base(LoginTags.TerminalConnectionTestRequest)
        {
            TerminalName = terminalName;
            // The name is stored under LoginTags.UserName, the same key the decoding constructor
            // reads.
            AddMessage(LoginTags.UserName, new StringElement(TerminalName));
        }

        public TerminalConnectionTestRequest(Message message) : base(message)
        {
            TerminalName = GetElement<StringElement>(LoginTags.UserName).Value;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>内容</returns>
        public static TerminalConnectionTestRequest Convert(Message message)
        {
            // Returns null for any other tag, so callers must check the result.
            if (message.Tag != LoginTags.TerminalConnectionTestRequest) return null;
            return new TerminalConnectionTestRequest(message);
        }
    }
}
