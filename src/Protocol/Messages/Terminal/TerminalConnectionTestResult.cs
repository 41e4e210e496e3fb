/*
 * Answer to a connection test that carries the required us version string under
 * LoginTags.RequriedUsVersion. Convert returns null for other tags.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal
{
    class TerminalConnectionTestResult : DictionaryMessage
    {
        public string RequriedUsVersion { get; }

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="requriedUsVersion">us的版本</param>
        public TerminalConnectionTestResult(string requriedUsVersion) : base(LoginTags.TerminalConnectionTestResult)
        {
            RequriedUsVersion = requriedUsVersion;
            AddMessage(LoginTags.RequriedUsVersion, new StringElement(RequriedUsVersion));
        }

        /// <summary>
        /// Protected, so outside code reaches it only through Convert or a subclass.
        /// </summary>
        protected TerminalConnectionTestResult(Message message) : base(message)
        {
            RequriedUsVersion = GetElement<StringElement>(LoginTags.RequriedUsVersion).Value;
        }

        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>内容</returns>
        public static TerminalConnectionTestResult Convert(Message message)
        {
            // A null result means the message was not a connection test result.
            if (message.Tag != LoginTags.TerminalConnectionTestResult) return null;
            return new TerminalConnectionTestResult(message);
        }
    }
}
