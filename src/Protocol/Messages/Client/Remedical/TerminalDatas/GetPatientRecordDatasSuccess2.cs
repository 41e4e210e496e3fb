/*
 * Success reply carrying a list of ImageDataMessage entries under RemedicalTags.TerminalDatas and
 * an availability flag under RemedicalTags.Valid, tagged GetPatientRecordDatasSuccess2 and without
 * patient information. The public constructor writes both values and derives Datas from the
 * written list. The private constructor reads both back when Convert sees the matching tag.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetPatientRecordDatasSuccess2 : DictionaryMessage
    {

        public IReadOnlyList<ImageDataMessage> Datas
        {
            get;
            set;
        }

        public bool AvalailbeToDoRecord
        {
            get;
        }

        public GetPatientRecordDatasSuccess2(IEnumerable<ImageDataMessage> datas, bool avalailbeToDoRecord)
          : base(RemedicalTags.GetPatientRecordDatasSuccess2)
        {
            var dataList = new ListElement();

            foreach (var imageDataMessage in datas)
            {
                dataList.AddMessage(imageDataMessage);
            }

            AddMessage(RemedicalTags.TerminalDatas, dataList);

            // Datas comes from the list element through ImageDataMessage.Convert, the same path
            // decoding uses, so a built message and a received one expose the list the same way.
            Datas = new List<ImageDataMessage>(dataList.Value.Select(ImageDataMessage.Convert).ToList());

            AvalailbeToDoRecord = avalailbeToDoRecord;

            AddMessage(RemedicalTags.Valid, new BoolElement(avalailbeToDoRecord));
        }

        GetPatientRecordDatasSuccess2(IUS.Common.Transfer.Message message)
          : base(message)
        {
            Datas = new List<ImageDataMessage>(GetElement<ListElement>(RemedicalTags.TerminalDatas).Value.Select(ImageDataMessage.Convert).ToList());

            AvalailbeToDoRecord = GetElement<BoolElement>(RemedicalTags.Valid).Value;
        }

        public static GetPatientRecordDatasSuccess2 Convert(IUS.Common.Transfer.Message message)
        {
            return message.Tag != RemedicalTags.GetPatientRecordDatasSuccess2 ? null : new GetPatientRecordDatasSuccess2(message);
        }
    }
}
