// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales;

namespace miviVel.Server
{
    /// <summary>
    /// An ultrasound terminal as the after-sales server knows it, with what the device itself
    /// holds: its API tree and its log files. A Hung terminal is online but its maintenance
    /// service never answers.
    /// </summary>
    public class SeedTerminal
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string OrganizationDescription { get; set; }

        public bool Online { get; set; }

        public bool Hung { get; set; }

        public string SoftwareVersion { get; set; }

        public string Model { get; set; }

        public string Capability { get; set; }

        public string SerialNumber { get; set; }

        /// <summary>
        /// The after-sales accounts that service this terminal.
        /// </summary>
        public List<string> AccountIds { get; set; } = new List<string>();

        public ApiInfo Api { get; set; }

        public List<SeedLog> Logs { get; set; } = new List<SeedLog>();

        /// <summary>
        /// The names of the patches installed on it, the pushed ones last.
        /// </summary>
        public List<string> Patches { get; set; } = new List<string>();
    }
}
