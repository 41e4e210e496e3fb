// Part of the stand-in for the cloud server (see Program.cs).
namespace miviVel.Server
{
    /// <summary>
    /// A teaching terminal: the unique code its screen shows for scanning, and the account that
    /// scanned it to log in on it.
    /// </summary>
    public class SeedTeachingTerminal
    {
        public string Id { get; set; }

        public string UniqueCode { get; set; }

        public string AccountId { get; set; } = string.Empty;
    }
}
