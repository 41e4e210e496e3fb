/*
 * Builds and reads the request to finish a terminal record, tagged FinishTerminalRecord. The
 * public constructor stores the terminal record id and user id and writes each as a StringElement.
 * The private constructor, used by Convert, reads both values back from the same tags.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class FinishRecordRequest : DictionaryMessage
    {
        public FinishRecordRequest(string userId, string terminalRecordId) :
            base(RemedicalTags.FinishTerminalRecord)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));
            UserId = userId;
            AddMessage(RemedicalTags.RdAccountId, new StringElement(userId));
        }

        private FinishRecordRequest(Message message) : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            UserId = GetElement<StringElement>(RemedicalTags.RdAccountId).Value;
        }

        public string TerminalRecordId { get; }
        public string UserId { get; }


        /// <summary>
        /// Only FinishTerminalRecord is accepted; any other tag returns null, which callers need to
        /// handle.
        /// </summary>
        public static new FinishRecordRequest Convert(Message message)
        {
            if (message.Tag == RemedicalTags.FinishTerminalRecord)
                return new FinishRecordRequest(message);
            return null;
        }
    }
}
