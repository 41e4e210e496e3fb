/*
 * Reports a successful record fetch by carrying the record id under GetTerminalRecordSuccess. One
 * constructor writes the id, and the private one reads it back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminialReords
{
    /// <summary>
    /// 获取记录成功
    /// </summary>
    class GetRecordSuccess : DictionaryMessage
    {
        /// <summary>
        /// 获取记录Id
        /// </summary>
        public string TerminalRecordId { get; private set; }
        /// <summary>
        /// 获取记录成功
        /// </summary>
        /// <param name="terminalRecordId"></param>
        public GetRecordSuccess(string terminalRecordId) : base(TerminalTags.GetTerminalRecordSuccess)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(TerminalTags.TerminalRecordId,new StringElement(terminalRecordId));
        }
        /// <summary>
        /// Private, so a received message becomes this type only through Convert, after its tag is
        /// checked.
        /// </summary>
        private GetRecordSuccess(Message message) : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(TerminalTags.TerminalRecordId).Value;
        }

        /// <summary>
        /// Returns null for any other tag.
        /// </summary>
        public static new GetRecordSuccess Convert(Message message)
        {
            return message.Tag == TerminalTags.GetTerminalRecordSuccess?new GetRecordSuccess(message):null;
        }
    }
}
