/*
 * Third variant of the record-data request, holding a terminal record id and a creation time under
 * the GetPatientRecordDatasRequest3 tag. Building it writes both values as elements beside the
 * properties, and Convert with the private constructor reads them back. The properties are
 * declared after the constructors, which does not affect the order of elements, since that follows
 * the AddMessage calls.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetPatientRecordDatasRequest3 : ClientRequestMessage
    {
        public GetPatientRecordDatasRequest3(string terminalRecordId, DateTime createTime)
          : base(RemedicalTags.GetPatientRecordDatasRequest3)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));
            CreateTime = createTime;
            AddMessage(RemedicalTags.CreateTime, new DateTimeElement(createTime));
        }

        GetPatientRecordDatasRequest3(Message message)
          : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            CreateTime = GetElement<DateTimeElement>(RemedicalTags.CreateTime).Value;
        }

        public string TerminalRecordId
        {
            get;
        }

        public DateTime CreateTime
        {
            get;
        }

        public static GetPatientRecordDatasRequest3 Convert(IUS.Common.Transfer.Message message)
        {
            // Returns null for any other tag, so callers must check the result.
            return message.Tag != RemedicalTags.GetPatientRecordDatasRequest3 ? null : new GetPatientRecordDatasRequest3(message);
        }
    }
}
