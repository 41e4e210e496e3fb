/*
 * Requests a terminal record by id under the GetTerminalRecord tag. The id is written as a string
 * element and read back in the protected constructor that Convert uses.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminialReords
{
    class GetRecordRequest : ClientRequestMessage
    {
        public string TerminalRecordId { get;}
        public GetRecordRequest(string terminalRecordId) : base(TerminalTags.GetTerminalRecord)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(TerminalTags.TerminalRecordId,new StringElement(terminalRecordId));
        }
        protected GetRecordRequest(Message message) : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(TerminalTags.TerminalRecordId).Value;
        }
        /// <summary>
        /// A message with any other tag gives null.
        /// </summary>
        public static new GetRecordRequest Convert(Message message)
        {
            return message.Tag == TerminalTags.GetTerminalRecord?new GetRecordRequest(message):null;
        }
    }
}
