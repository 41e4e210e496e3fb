/*
 * Requests all data of one terminal record by record id, with a NeedCheckRecord flag, under the
 * GetTerminalDatas tag. The public constructor writes both values as elements. The protected
 * constructor, reached through Convert or a subclass, reads them back by tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetRecordDatasRequest : DictionaryMessage
    {
        public string TerminalRecordId
        {
            get;
        }

        public bool NeedCheckRecord
        {
            get;
        }

		public GetRecordDatasRequest(string terminalRecordId, bool needCheckRecord)
		  : base(RemedicalTags.GetTerminalDatas)
		{
            TerminalRecordId = terminalRecordId;

            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));

            NeedCheckRecord = needCheckRecord;

			AddMessage(RemedicalTags.NeedCheckRecord, new BoolElement(needCheckRecord));
		}

        protected GetRecordDatasRequest(IUS.Common.Transfer.Message message)
          : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;

			NeedCheckRecord = GetElement<BoolElement>(RemedicalTags.NeedCheckRecord).Value;
        }

		public static GetRecordDatasRequest Convert(IUS.Common.Transfer.Message message)
        {
            // Returns null for any tag other than GetTerminalDatas, so callers must check the
            // result.
            return message.Tag != RemedicalTags.GetTerminalDatas ? null : new GetRecordDatasRequest(message);
        }
    }
}
