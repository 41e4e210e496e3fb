using System;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// One entry of a patient's medical history.
    /// </summary>
    public class MedicalHistory
    {
        public string Id { get; set; }

        public string Description { get; set; }

        public DateTime CreateTime { get; set; }
    }
}
