using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The gynecology values of a patient.
    /// </summary>
    public class PatientGYNInfo
    {
        public int? AB { get; set; }

        public string Ectopic { get; set; }

        public int? Gravida { get; set; }

        public DateTime? LMP { get; set; }

        public int? Para { get; set; }
    }
}
