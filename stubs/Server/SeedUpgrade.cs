// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Messages.Upgrade;

namespace miviVel.Server
{
    /// <summary>
    /// A version of the program (or of another package type) the server offers for a platform,
    /// with its description in each language.
    /// </summary>
    public class SeedUpgrade
    {
        public UpgradePlatform Platform { get; set; }

        public UpgradeType Type { get; set; }

        public string Version { get; set; }

        /// <summary>
        /// Language name (as the client's TranslateHelper names it) -> text.
        /// </summary>
        public Dictionary<string, string> Descriptions { get; set; } = new Dictionary<string, string>();
    }
}
