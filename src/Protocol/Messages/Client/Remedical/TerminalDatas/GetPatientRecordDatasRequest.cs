/*
 * Asks for the data of one terminal record, named by its record id, together with a
 * NeedCheckRecord flag and a creation time, under the GetPatientRecordDatasRequest tag. The public
 * constructor keeps each value as a property and writes it as an element. The private constructor,
 * reached only through Convert, reads the three tags back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetPatientRecordDatasRequest : ClientRequestMessage
    {

        public string TerminalRecordId
        {
            get;
        }

        public bool NeedCheckRecord
        {
            get;
        }

        public DateTime CreateTime
        {
            get;
        }

        public GetPatientRecordDatasRequest(string terminalRecordId, bool needCheckRecord, DateTime createTime)
          : base(RemedicalTags.GetPatientRecordDatasRequest)
        {
            TerminalRecordId = terminalRecordId;
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));
            NeedCheckRecord = needCheckRecord;
            AddMessage(RemedicalTags.NeedCheckRecord, new BoolElement(needCheckRecord));
            CreateTime = createTime;
            // createTime is passed on unchanged; this code does no time-zone conversion.
            AddMessage(RemedicalTags.CreateTime, new DateTimeElement(createTime));
        }

        GetPatientRecordDatasRequest(Message message)
          : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
            NeedCheckRecord = GetElement<BoolElement>(RemedicalTags.NeedCheckRecord).Value;
            CreateTime = GetElement<DateTimeElement>(RemedicalTags.CreateTime).Value;
        }

        public static GetPatientRecordDatasRequest Convert(IUS.Common.Transfer.Message message)
        {
            // Returns null, not an exception, for any other tag, so callers must check for null.
            return message.Tag != RemedicalTags.GetPatientRecordDatasRequest ? null : new GetPatientRecordDatasRequest(message);
        }
    }
}
