using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The obstetrics values of a patient, on top of the gynecology ones.
    /// </summary>
    public class PatientOBInfo : PatientGYNInfo
    {
        public int? FetusNumber { get; set; }

        public DateTime? BBT { get; set; }

        public DateTime? EstimateDueDate { get; set; }

        public int? GestationalAge { get; set; }

        public int? GestationalAgeOrigin { get; set; }
    }
}
