/*
 * Asks for preview images of several terminal data items within one terminal record. Each data id
 * is wrapped as a StringElement tagged TerminalDataId inside a ListElement stored under
 * TerminalDataIds, next to the record id. TerminalDataIds is read back from that list both after
 * building and in the protected constructor used by Convert.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetPreviewImagesRequest : DictionaryMessage
    {
        public IReadOnlyList<string> TerminalDataIds
        {
            get;
        }

        public string TerminalRecordId
        {
            get;
        }

        public GetPreviewImagesRequest(IEnumerable<string> terminalDataIds, string terminalRecordId)
          : base(RemedicalTags.GetPreviewImages)
        {
            var terminalDataIdList = new ListElement();

            foreach (var tid in terminalDataIds)
            {
                terminalDataIdList.AddMessage(RemedicalTags.TerminalDataId, new StringElement(tid));
            }

            // Each list entry's Element is cast to StringElement, and an entry of another element
            // type makes the cast throw InvalidCastException. For ids ["a","b"] the list holds two
            // entries and TerminalDataIds is ["a","b"].
            TerminalDataIds = new List<string>(terminalDataIdList.Value.Select(x => ((StringElement)(x.Element)).Value).ToList());
            TerminalRecordId = terminalRecordId;
            AddMessage(RemedicalTags.TerminalDataIds, terminalDataIdList);
            AddMessage(RemedicalTags.TerminalRecordId, new StringElement(terminalRecordId));
        }

        protected GetPreviewImagesRequest(IUS.Common.Transfer.Message message)
          : base(message)
        {
            TerminalDataIds = new List<string>(GetElement<ListElement>(RemedicalTags.TerminalDataIds).Value.Select(x => ((StringElement)(x.Element)).Value).ToList());
            TerminalRecordId = GetElement<StringElement>(RemedicalTags.TerminalRecordId).Value;
        }

        public static GetPreviewImagesRequest Convert(IUS.Common.Transfer.Message message)
        {
            return message.Tag != RemedicalTags.GetPreviewImages ? null : new GetPreviewImagesRequest(message);
        }
    }
}
