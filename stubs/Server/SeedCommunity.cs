// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;

namespace miviVel.Server
{
    /// <summary>
    /// The accounts that are friends at the start (pairs of account ids), the terminals whose
    /// live video the accounts watch and the organizations of the terminals.
    /// </summary>
    public class SeedCommunity
    {
        public List<List<string>> Friends { get; set; } = new List<List<string>>();

        public List<SeedLiveTerminal> LiveTerminals { get; set; } = new List<SeedLiveTerminal>();

        public List<SeedOrganization> Organizations { get; set; } = new List<SeedOrganization>();
    }
}
