/*
 * Builds and reads the request that asks whether a terminal record is finished. The request
 * carries a terminal record id and a user id. The public constructor fills both properties and
 * writes each one as a StringElement. The private constructor reads the same two tags back from a
 * received message that Convert has already matched by tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class CheckFinishedRecordRequest : ClientRequestMessage
    {
        public CheckFinishedRecordRequest(string userId, string terminalRecordId) :
            base(RemedicalTags.CheckFinishedTerminalRecord)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));
            UserId = userId;
            AddMessage(RemedicalTags.RdAccountId, new StringElement(userId));
        }

        private CheckFinishedRecordRequest(Message message) : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            UserId = GetElement<StringElement>(RemedicalTags.RdAccountId).Value;
        }

        public string TerminalRecordId { get; }
        public string UserId { get; }


        /// <summary>
        /// Returns null rather than throwing for any tag other than CheckFinishedTerminalRecord, so
        /// callers must check the result for null.
        /// </summary>
        public static new CheckFinishedRecordRequest Convert(Message message)
        {
            if (message.Tag == RemedicalTags.CheckFinishedTerminalRecord)
                return new CheckFinishedRecordRequest(message);
            return null;
        }
    }
}
