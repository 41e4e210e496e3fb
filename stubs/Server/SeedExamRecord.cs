// Part of the stand-in for the cloud server (see Program.cs).
using System;

namespace miviVel.Server
{
    /// <summary>
    /// An exam record the server holds for an account; CreateTime is UTC.
    /// </summary>
    public class SeedExamRecord
    {
        public string Id { get; set; }

        public string AccountId { get; set; }

        public DateTime CreateTime { get; set; }

        public string PatientId { get; set; }

        public string PatientFirstName { get; set; }

        public string PatientLastName { get; set; }

        public string ExamId { get; set; }

        public string AccessionNumber { get; set; }

        public string OrganizationDescription { get; set; }

        public string TerminalDescription { get; set; }

        public bool Finished { get; set; }
    }
}
