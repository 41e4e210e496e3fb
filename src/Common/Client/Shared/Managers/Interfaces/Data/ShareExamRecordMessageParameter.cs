namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An exam record shared with contacts or groups; its content is the one an exam record
    /// message has.
    /// </summary>
    public class ShareExamRecordMessageParameter : IShareMessageParameter
    {
        public string ExamRecordId { get; }

        public string PatientInfo { get; }

        public string OrganizationDescription { get; }

        public string TerminalDescription { get; }

        public string Content => ExamRecordMessageParameter.CreateContent(ExamRecordId, PatientInfo, OrganizationDescription, TerminalDescription);

        public ShareExamRecordMessageParameter(string examRecordId, string patientInfo, string organizationDescription, string terminalDescription)
        {
            ExamRecordId = examRecordId;
            PatientInfo = patientInfo;
            OrganizationDescription = organizationDescription;
            TerminalDescription = terminalDescription;
        }
    }
}
