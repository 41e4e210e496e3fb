/*
 * Success reply like GetPatientRecordDatasSuccess2 but carrying ImageData2Message entries, tagged
 * GetPatientRecordDatasSuccess3. The image list goes under RemedicalTags.TerminalDatas and the
 * availability flag under RemedicalTags.Valid. Datas is derived from that list both when the
 * message is built and when Convert decodes a received message.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetPatientRecordDatasSuccess3 : DictionaryMessage
    {

        public IReadOnlyList<ImageData2Message> Datas
        {
            get;
            set;
        }

        public bool AvalailbeToDoRecord
        {
            get;
        }

        public GetPatientRecordDatasSuccess3(IEnumerable<ImageData2Message> datas, bool avalailbeToDoRecord)
          : base(RemedicalTags.GetPatientRecordDatasSuccess3)
        {
            var dataList = new ListElement();

            // A null datas throws at this loop; an empty one writes an empty list and leaves Datas
            // empty.
            foreach (ImageData2Message imageDataMessage in datas)
            {
                dataList.AddMessage(imageDataMessage);
            }

            AddMessage(RemedicalTags.TerminalDatas, dataList);

            Datas = new List<ImageData2Message>(dataList.Value.Select(ImageData2Message.Convert).ToList());

            AvalailbeToDoRecord = avalailbeToDoRecord;

            AddMessage(RemedicalTags.Valid, new BoolElement(avalailbeToDoRecord));
        }

        GetPatientRecordDatasSuccess3(IUS.Common.Transfer.Message message)
          : base(message)
        {
            // Entries are converted with ImageData2Message.Convert, so this reply is read with a
            // different element type from the first two success replies.
            Datas = new List<ImageData2Message>(GetElement<ListElement>(RemedicalTags.TerminalDatas).Value.Select(ImageData2Message.Convert).ToList());

            AvalailbeToDoRecord = GetElement<BoolElement>(RemedicalTags.Valid).Value;
        }

        public static GetPatientRecordDatasSuccess3 Convert(IUS.Common.Transfer.Message message)
        {
            return message.Tag != RemedicalTags.GetPatientRecordDatasSuccess3 ? null : new GetPatientRecordDatasSuccess3(message);
        }
    }
}
