// Part of the stand-in for the cloud server (see Program.cs).
using Alsaren.miviVel.Protocol.Infrastructures;

namespace miviVel.Server
{
    public class SeedScoreItem
    {
        public string ItemId { get; set; }

        public string Name { get; set; }

        public QualifiedState IsQualified { get; set; }
    }
}
