/*
 * Plain record of an exam's patient. The nullable birthday, sex, height and weight stay null when
 * unrecorded instead of taking default values.
 */
using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The patient of an exam as the terminal recorded it.
    /// </summary>
    public class PatientInfo
    {
        public string Id { get; set; }

        public string PatientId { get; set; }

        public string FirstName { get; set; }

        public string LastName { get; set; }

        /// <summary>
        /// Trimming drops the space when one part is missing. First "Ann" with last null gives
        /// "Ann".
        /// </summary>
        public string PatientName => $"{FirstName} {LastName}".Trim();

        public DateTime? Birthday { get; set; }

        public bool? IsMale { get; set; }

        public float? Height { get; set; }

        public float? Weight { get; set; }

        public PatientURInfo PatientUrInfo { get; set; }

        public PatientGYNInfo PatientGynInfo { get; set; }

        public PatientOBInfo PatientObInfo { get; set; }
    }
}
