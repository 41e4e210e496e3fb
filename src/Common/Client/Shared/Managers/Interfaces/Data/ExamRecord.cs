using System;
using Alsaren.miviVel.Common.Client.Shared.Common.Interfaces;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An exam record (one patient's exam on a terminal) listed for the account.
    /// </summary>
    public class ExamRecord : ILocalDbStorage
    {
        public string Id { get; set; }

        public string PatientId { get; set; }

        public string PatientFirstName { get; set; }

        public string PatientLastName { get; set; }

        public string PatientName => $"{PatientFirstName} {PatientLastName}".Trim();

        public string OrgnizationDescription { get; set; }

        public string TerminalDescription { get; set; }

        /// <summary>
        /// Where the exam was made: the organization, then the terminal.
        /// </summary>
        public string WhereFrom => $"{OrgnizationDescription} {TerminalDescription}".Trim();

        public DateTime CreateTime { get; set; }

        public string ExamId { get; set; }

        public string AccessionNumber { get; set; }

        public string ExpertId { get; set; }

        public bool HasCarotid3D { get; set; }
    }
}
