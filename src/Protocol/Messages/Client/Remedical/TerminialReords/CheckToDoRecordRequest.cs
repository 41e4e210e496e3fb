/*
 * Builds and reads the to-do check request for a terminal record, based on DictionaryMessage and
 * tagged CheckToDoTerminalRecord. The public constructor stores the record id and user id and
 * writes each under its own tag. The private constructor, reached only through Convert, reads both
 * back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class CheckToDoRecordRequest : DictionaryMessage
    {
        public CheckToDoRecordRequest(string userId, string terminalRecordId) :
            base(RemedicalTags.CheckToDoTerminalRecord)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));
            UserId = userId;
            AddMessage(RemedicalTags.RdAccountId, new StringElement(userId));
        }

        private CheckToDoRecordRequest(Message message) : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            UserId = GetElement<StringElement>(RemedicalTags.RdAccountId).Value;
        }

        public string TerminalRecordId { get; }
        public string UserId { get; }


        /// <summary>
        /// Any tag other than CheckToDoTerminalRecord gives null, not an exception, so callers must
        /// check the result before use.
        /// </summary>
        public static new CheckToDoRecordRequest Convert(Message message)
        {
            if (message.Tag == RemedicalTags.CheckToDoTerminalRecord)
                return new CheckToDoRecordRequest(message);
            return null;
        }
    }
}
