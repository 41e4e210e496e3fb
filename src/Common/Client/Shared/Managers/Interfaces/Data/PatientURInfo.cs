namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// The urology values of a patient.
    /// </summary>
    public class PatientURInfo
    {
        public float? PPSACoefficient { get; set; }

        public float? PSA { get; set; }
    }
}
