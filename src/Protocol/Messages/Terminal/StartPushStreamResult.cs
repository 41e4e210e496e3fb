/*
 * Answer to a start-push request carrying terminal id, user id, both LoginSource values and a list
 * of PushStreamStatus entries. The list element is stored in _statuses and added to the message,
 * and AddStatus later appends to that same object. Decoding reads the list element back into
 * _statuses and rebuilds the other properties by tag. Convert returns null for any other tag.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Terminal
{
    public class StartPushStreamResult : DictionaryMessage
    {
        public IEnumerable<PushStreamStatus> Statuses
        {
            // Each read decodes the list again and returns a new list. Entries whose tag is not
            // PushStreamStatus are dropped rather than returned as null.
            get { return _statuses.Value.Select(PushStreamStatus.Convert).Where(c => c != null).ToList(); }
        }

        public string TerminalId { get; }

        public string UserId { get; }

        public LoginSource UserSource { get; }

        public LoginSource TerminalSource { get; }

        /// <summary>
        /// The message constructor first runs this initializer and then replaces the empty list
        /// with the decoded one.
        /// </summary>
        private readonly ListElement _statuses = new ListElement();

        public StartPushStreamResult(string terminalId, string userId, LoginSource userSource,
            LoginSource terminalSource)
            : base(TerminalVideoTags.StartPushStreamResult)
        {
            TerminalId = terminalId;
            UserId = userId;
            UserSource = userSource;
            TerminalSource = terminalSource;

            // AddStatus appends to this same _statuses object, which is the object passed to
            // AddMessage here.
            AddMessage(TerminalVideoTags.StartPushStreamStatusList, _statuses);
            AddMessage(TerminalVideoTags.TerminalId, new StringElement(TerminalId));
            AddMessage(TerminalVideoTags.UserId, new StringElement(UserId));
            AddMessage(TerminalVideoTags.UserSource, new IntegerElement((int)UserSource));
            AddMessage(TerminalVideoTags.TerminalSource, new IntegerElement((int)TerminalSource));
        }

        private StartPushStreamResult(Message message)
            : base(message)
        {
            _statuses = GetElement<ListElement>(TerminalVideoTags.StartPushStreamStatusList);
            TerminalId = GetElement<StringElement>(TerminalVideoTags.TerminalId).Value;
            UserId = GetElement<StringElement>(TerminalVideoTags.UserId).Value;
            UserSource = (LoginSource)GetElement<IntegerElement>(TerminalVideoTags.UserSource).Value;
            TerminalSource = (LoginSource)GetElement<IntegerElement>(TerminalVideoTags.TerminalSource).Value;
        }

        /// <summary>
        ///     添加状态
        /// </summary>
        public void AddStatus(PushStreamStatus status)
        {
            // Statuses are appended in call order, and Statuses returns them in that order.
            _statuses.AddMessage(status);
        }

        /// <summary>
        ///     转换
        /// </summary>
        /// <param name="message">消息</param>
        /// <returns>消息内容</returns>
        public static StartPushStreamResult Convert(Message message)
        {
            if (message.Tag != TerminalVideoTags.StartPushStreamResult)
                return null;
            return new StartPushStreamResult(message);
        }
    }
}
