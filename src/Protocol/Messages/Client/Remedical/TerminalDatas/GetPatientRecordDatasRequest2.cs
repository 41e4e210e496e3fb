/*
 * Holds the same request as GetPatientRecordDatasRequest but without the NeedCheckRecord flag: a
 * terminal record id and a creation time, under its own GetPatientRecordDatasRequest2 tag so a
 * receiver can tell the two apart. Properties and elements are filled together when the message is
 * built, and the private constructor restores both from a received message.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetPatientRecordDatasRequest2 : ClientRequestMessage
    {

        public string TerminalRecordId
        {
            get;
        }

        public DateTime CreateTime
        {
            get;
        }

        public GetPatientRecordDatasRequest2(string terminalRecordId, DateTime createTime)
          : base(RemedicalTags.GetPatientRecordDatasRequest2)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));
            CreateTime = createTime;
            AddMessage(RemedicalTags.CreateTime, new DateTimeElement(createTime));
        }

        GetPatientRecordDatasRequest2(Message message)
          : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            CreateTime = GetElement<DateTimeElement>(RemedicalTags.CreateTime).Value;
        }

        public static GetPatientRecordDatasRequest2 Convert(IUS.Common.Transfer.Message message)
        {
            // Returns null for any tag other than GetPatientRecordDatasRequest2, including the tag
            // of the first request.
            return message.Tag != RemedicalTags.GetPatientRecordDatasRequest2 ? null : new GetPatientRecordDatasRequest2(message);
        }
    }
}
