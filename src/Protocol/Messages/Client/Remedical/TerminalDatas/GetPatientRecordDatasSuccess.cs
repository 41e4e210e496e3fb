/*
 * Answers a record-data request with the record's image data list, an availability flag stored
 * under RemedicalTags.Valid, and optionally the patient information. The building constructor
 * writes all of these into the dictionary. The private constructor, reached through Convert, reads
 * them back and fills PatientInfo only when a ReportTags.PatientInfo entry is present.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical.TerminalDatas
{
    internal class GetPatientRecordDatasSuccess : DictionaryMessage
    {
        public IReadOnlyList<ImageDataMessage> Datas
        {
            get;
            set;
        }

        public ReportPatientInfoMessage PatientInfo
        {
            get;
            set;
        }

        public bool AvalailbeToDoRecord
        {
            get;
        }

		public GetPatientRecordDatasSuccess(IEnumerable<ImageDataMessage> datas, bool avalailbeToDoRecord, ReportPatientInfoMessage patientInfo)
		  : base(RemedicalTags.GetPatientRecordDatasSuccess)
		{
            // Patient info is optional: a null argument adds no entry, which is why decoding
            // checks HasTag before reading it.
            if (patientInfo != null)
            {
                AddMessage(patientInfo);
            }

            var dataList = new ListElement();

            foreach (var imageDataMessage in datas)
            {
                dataList.AddMessage(imageDataMessage);
            }

            AddMessage(RemedicalTags.TerminalDatas, dataList);

			// Datas is rebuilt from the list element through ImageDataMessage.Convert rather than
			// holding the caller's sequence, so it reflects what was written; datas itself must
			// not be null, and an empty sequence gives an empty list.
			Datas = new List<ImageDataMessage>(dataList.Value.Select(ImageDataMessage.Convert).ToList());

            AvalailbeToDoRecord = avalailbeToDoRecord;

            AddMessage(RemedicalTags.Valid, new BoolElement(avalailbeToDoRecord));
        }

		GetPatientRecordDatasSuccess(IUS.Common.Transfer.Message message)
		  : base(message)
		{
			if (HasTag(ReportTags.PatientInfo))
			{
				PatientInfo = ReportPatientInfoMessage.Convert(GetMessage(ReportTags.PatientInfo));
			}

            Datas = new List<ImageDataMessage>(GetElement<ListElement>(RemedicalTags.TerminalDatas).Value.Select(ImageDataMessage.Convert).ToList());
            AvalailbeToDoRecord = GetElement<BoolElement>(RemedicalTags.Valid).Value;
        }


		public static GetPatientRecordDatasSuccess Convert(Message message)
		{
			return message.Tag != RemedicalTags.GetPatientRecordDatasSuccess ? null : new GetPatientRecordDatasSuccess(message);
		}
    }
}
