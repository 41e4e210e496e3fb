/*
 * Builds and reads the request that adds a data item to a terminal record, as a dictionary message
 * tagged AddTerminalData. The public constructor keeps each value in a property and writes it as a
 * tagged element. The protected constructor reads the same tags back from a received message, and
 * Convert takes that path only when the tag matches.
 */
using System;
using System.Text;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.miviVel.Protocol.Messages.Report;

namespace Alsaren.miviVel.Protocol.Messages.Terminal.Remedical.TerminalDatas
{
    class AddRecordDataRequest : DictionaryMessage
    {
        public string TerminalRecordId { get;}
        public VidType DataType { get;}
        public string Application { get;}
        public ReportPatientInfoMessage PatientInfo { get;}
        public string ImageFileToken { get;}

        /// <summary>
        /// 添加记录数据
        /// </summary>
        public AddRecordDataRequest(string terminalRecordId, VidType dataType, string application,string imageFileToken, ReportPatientInfoMessage patientInfo) : base(TerminalTags.AddTerminalData)
        {
            TerminalRecordId = terminalRecordId;
            DataType = dataType;
            Application = application;
            AddMessage(TerminalTags.TerminalRecordId, new StringElement(terminalRecordId));
            AddMessage(TerminalTags.DataType, new IntegerElement((int)dataType));
            AddMessage(TerminalTags.Application, new StringElement(application));
            // Patient info is optional here: a null value adds no nested message, so no patient
            // data is sent.
            if (patientInfo != null)
                AddMessage(patientInfo);
            ImageFileToken = imageFileToken;
            AddMessage(TerminalTags.ImageFileToken,new StringElement(imageFileToken));
        }

        protected AddRecordDataRequest(Message message) : base(message)
        {
            TerminalRecordId = GetElement<StringElement>(TerminalTags.TerminalRecordId).Value;
            // The data type travels as an integer and is cast back to VidType; C# accepts any
            // integer in that cast.
            DataType = (VidType)GetElement<IntegerElement>(TerminalTags.DataType).Value;
            Application = GetElement<StringElement>(TerminalTags.Application).Value;
            PatientInfo = ReportPatientInfoMessage.Convert(GetMessage(ReportTags.PatientInfo));
            ImageFileToken = GetElement<StringElement>(TerminalTags.ImageFileToken).Value;
        }
        public static new AddRecordDataRequest Convert(Message message)
        {
            return message.Tag == TerminalTags.AddTerminalData ? new AddRecordDataRequest(message) : null;
        }
    }
}
