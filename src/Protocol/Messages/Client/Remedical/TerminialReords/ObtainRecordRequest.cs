/*
 * Builds and reads the request to obtain a terminal record, tagged ObtainTerminalRecord. The
 * public constructor keeps the terminal record id and user id and writes both as StringElements.
 * The private constructor, reached through Convert, reads them back from the same tags.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class ObtainRecordRequest : DictionaryMessage
    {
        public ObtainRecordRequest(string userId, string terminalRecordId) :
            base(RemedicalTags.ObtainTerminalRecord)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));
            UserId = userId;
            AddMessage(RemedicalTags.RdAccountId, new StringElement(userId));
        }

        private ObtainRecordRequest(Message message) : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            UserId = GetElement<StringElement>(RemedicalTags.RdAccountId).Value;
        }

        public string TerminalRecordId { get; }
        public string UserId { get; }


        /// <summary>
        /// A message with any tag other than ObtainTerminalRecord gives null, so callers must check
        /// before using the result.
        /// </summary>
        public static new ObtainRecordRequest Convert(Message message)
        {
            if (message.Tag == RemedicalTags.ObtainTerminalRecord)
                return new ObtainRecordRequest(message);
            return null;
        }
    }
}
