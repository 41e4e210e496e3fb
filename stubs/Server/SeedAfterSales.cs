// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;

namespace miviVel.Server
{
    /// <summary>
    /// The terminals after-sales accounts service, and the patches they can push to them.
    /// </summary>
    public class SeedAfterSales
    {
        public List<SeedTerminal> Terminals { get; set; } = new List<SeedTerminal>();

        public List<SeedPatch> Patches { get; set; } = new List<SeedPatch>();
    }
}
