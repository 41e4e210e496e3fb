/*
 * Requests one terminal data item by its id, stored under RemedicalTags.TerminalDataId in a
 * message tagged GetTerminalData; the protected constructor and Convert read the id back into
 * TerminalDateId.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetRecordDataRequest : DictionaryMessage
    {

        public string TerminalDateId
        {
            get;
        }

        public GetRecordDataRequest(string terminalDataId)
          : base(RemedicalTags.GetTerminalData)
        {
            TerminalDateId = terminalDataId;
            AddMessage(RemedicalTags.TerminalDataId, new StringElement(terminalDataId));
        }

        protected GetRecordDataRequest(IUS.Common.Transfer.Message message)
          : base(message)
        {
            TerminalDateId = GetElement<StringElement>(RemedicalTags.TerminalDataId).Value;
        }

        public static GetRecordDataRequest Convert(IUS.Common.Transfer.Message message)
        {
            // Returns null unless the tag is GetTerminalData, so callers must check the result.
            return message.Tag != RemedicalTags.GetTerminalData ? null : new GetRecordDataRequest(message);
        }
    }
}
