/*
 * Builds and reads the request to delete a finished terminal record, tagged
 * DeleteFinishedTerminalRecord. The public constructor keeps the terminal record id and user id in
 * properties and writes them as StringElements under TerminalRecordId and RdAccountId. The private
 * constructor, reached through Convert, reads those same two tags back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminialReords
{
    internal class DeleteFinishedRecordRequest : ClientRequestMessage
    {
        public DeleteFinishedRecordRequest(string userId, string terminalRecordId) :
            base(RemedicalTags.DeleteFinishedTerminalRecord)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));
            UserId = userId;
            AddMessage(RemedicalTags.RdAccountId, new StringElement(userId));
        }

        private DeleteFinishedRecordRequest(Message message) : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            UserId = GetElement<StringElement>(RemedicalTags.RdAccountId).Value;
        }

        public string TerminalRecordId { get; }
        public string UserId { get; }


        /// <summary>
        /// A message with any other tag yields null rather than an exception, so the caller has to
        /// test the result.
        /// </summary>
        public static new DeleteFinishedRecordRequest Convert(Message message)
        {
            if (message.Tag == RemedicalTags.DeleteFinishedTerminalRecord)
                return new DeleteFinishedRecordRequest(message);
            return null;
        }
    }
}
