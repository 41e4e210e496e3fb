/*
 * Carries the id of newly added terminal data in a message tagged AddTerminalDataSuccess. One
 * constructor writes the id and the other reads it back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminalDatas
{
    public class AddRecordDataSuccess : DictionaryMessage
    {
        /// <summary>
        /// 数据Id
        /// </summary>
        public string TerminalDataId { get; }

        public AddRecordDataSuccess(string terminalDataId) : base(TerminalTags.AddTerminalDataSuccess)
        {
            TerminalDataId = terminalDataId;
            AddMessage(TerminalTags.TerminalDataId, new StringElement(terminalDataId));
        }

        public AddRecordDataSuccess(Message message) : base(message)
        {
            TerminalDataId = GetElement<StringElement>(TerminalTags.TerminalDataId).Value;
        }
        
        /// <summary>
        /// Returns null for any other tag, so callers must check the result before reading
        /// TerminalDataId.
        /// </summary>
        public static new AddRecordDataSuccess Convert(Message message)
        {
            return message.Tag == TerminalTags.AddTerminalDataSuccess ? new AddRecordDataSuccess(message) : null;
        }
    }
}
