using System.Linq;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An exam record sent in a chat: "EXAMRECORD:recordId;patientInfo;organization;terminal"
    /// (a ';' in a field would shift the rest, so callers replace it).
    /// </summary>
    public class ExamRecordMessageParameter : ChatMessageParameter
    {
        private const string Kind = "EXAMRECORD:";

        private readonly string _examRecordId;
        private readonly string _patientInfo;
        private readonly string _organizationDescription;
        private readonly string _terminalDescription;

        public override string Content => CreateContent(_examRecordId, _patientInfo, _organizationDescription, _terminalDescription);

        public ExamRecordMessageParameter(string messageId, string tableId, string examRecordId, string patientInfo,
            string organizationDescription, string terminalDescription)
            : base(messageId, tableId)
        {
            _examRecordId = examRecordId;
            _patientInfo = patientInfo;
            _organizationDescription = organizationDescription;
            _terminalDescription = terminalDescription;
        }

        public static string CreateContent(string examRecordId, string patientInfo, string organizationDescription, string terminalDescription)
        {
            return $"{Kind}{examRecordId};{patientInfo};{organizationDescription};{terminalDescription}";
        }

        /// <summary>
        /// Gives the shared record of an exam record message's content, null for another kind.
        /// </summary>
        public static ShareExamRecordMessageParameter ParseContent(string content)
        {
            string payload;
            if (!TryGetPayload(content, Kind, out payload))
            {
                return null;
            }
            var fields = payload.Split(';').Concat(Enumerable.Repeat(string.Empty, 4)).ToArray();
            return new ShareExamRecordMessageParameter(fields[0], fields[1], fields[2], fields[3]);
        }
    }
}
