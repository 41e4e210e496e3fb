/*
 * Holds a terminal's details and, at construction, splits its version string into the OS part, the
 * application part and the first application's version number. The capability text decides which
 * kinds of remote maintenance the terminal offers. Only Status and IsConnected can change
 * afterwards.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.AfterSales
{
    /// <summary>
    /// A terminal the after-sales account services. SoftwareVersion reads like
    /// "11.2.1 (15.4.848) | PG1.2.0(464) | OnCall2.4.0(217)": the OS version, then the
    /// applications.
    /// </summary>
    public class TerminalDetail
    {
        private const string RemoteMaintainCapability = "RemoteMaintain";
        private const string ScriptEngineCapability = "ScriptEngine";

        public string Id { get; }

        public string Name { get; }

        public string Description { get; }

        public TerminalStatus Status { get; set; }

        public string Model { get; }

        public string Capability { get; }

        public string SerialNumber { get; }

        public bool IsConnected { get; set; }

        /// <summary>
        /// The part before the first '|'.
        /// </summary>
        public string OsVersion { get; }

        /// <summary>
        /// The parts after the first '|'.
        /// </summary>
        public string AppVersion { get; }

        /// <summary>
        /// The version number of the first application, "1.2.0" for "PG1.2.0(464)".
        /// </summary>
        public string MainVersion { get; }

        public TerminalDetail(string id, string name, string description, TerminalStatus status,
            string softwareVersion, string model, string capability, string serialNumber)
        {
            Id = id;
            Name = name;
            Description = description;
            Status = status;
            Model = model;
            // A null capability becomes empty, so the Contains checks below return false instead
            // of throwing.
            Capability = capability ?? string.Empty;
            SerialNumber = serialNumber;
            // At most two parts, so any further '|' stays inside AppVersion. A null version gives
            // one empty part, which leaves OsVersion, AppVersion and MainVersion all empty.
            var parts = (softwareVersion ?? string.Empty).Split(new[] { '|' }, 2);
            OsVersion = parts[0].Trim();
            AppVersion = parts.Length > 1 ? parts[1].Trim() : string.Empty;
            // In the example, the first application "PG1.2.0(464) " loses its parenthesised build
            // number and becomes "PG1.2.0".
            var application = AppVersion.Split('|')[0].Split('(')[0].Trim();
            var firstDigit = application.IndexOfAny("0123456789".ToCharArray());
            // The first digit is at index 2, giving "1.2.0". A name with no digit is kept whole.
            MainVersion = firstDigit < 0 ? application : application.Substring(firstDigit);
        }

        public bool IsValidForRemoteMaintain()
        {
            // A case-sensitive substring match, so any capability text that contains the name
            // counts.
            return Capability.Contains(RemoteMaintainCapability);
        }

        public bool IsValidForScriptEngineRemoteMaintain()
        {
            return Capability.Contains(ScriptEngineCapability);
        }
    }
}
