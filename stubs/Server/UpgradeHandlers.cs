// Part of the stand-in for the cloud server (see Program.cs).
using System;
using System.Linq;
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;
using Alsaren.IUS.Common.Utilities;
using Alsaren.miviVel.Protocol;
using Alsaren.miviVel.Protocol.Messages.Common;
using Alsaren.miviVel.Protocol.Messages.Upgrade;
using Newtonsoft.Json;

namespace miviVel.Server
{
    /// <summary>
    /// The new-version check: the newest version the seed (Upgrades) holds for the platform and
    /// package type, and a version's description. No package is served for download.
    /// </summary>
    public class UpgradeHandlers
    {
        private readonly CloudServer _server;

        public UpgradeHandlers(CloudServer server)
        {
            _server = server;
        }

        public void Register()
        {
            _server.Handlers[UpgradeTags.GetUpgradeVersion.Id] = GetUpgradeVersion;
            _server.Handlers[UpgradeTags.GetVersionDescription.Id] = GetVersionDescription;
        }

        private Message GetUpgradeVersion(ServerConnection connection, Message message)
        {
            var request = GetUpgradeVersionRequest.Convert(message);
            var newest = _server.Seed.Upgrades.Where(u => u.Platform == request.Platform && u.Type == request.Type)
                .Select(u => Version.Parse(u.Version)).OrderByDescending(v => v).FirstOrDefault();
            if (newest == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, $"No version for {request.Platform}");
            }
            return new GetUpgradeVersionResult(string.Empty, newest, new ByteBuffer(new byte[0]), DateTime.UtcNow);
        }

        /// <summary>
        /// A JSON list of { Language, Content }, each content encrypted as the client decrypts it.
        /// </summary>
        private Message GetVersionDescription(ServerConnection connection, Message message)
        {
            var request = GetVersionDescriptionRequest.Convert(message);
            var upgrade = _server.Seed.Upgrades.FirstOrDefault(u => u.Platform == request.Platform && u.Type == request.Type
                && Version.Parse(u.Version) == request.Version);
            if (upgrade == null)
            {
                return new ErrorResult(CloudServer.ErrorCode, $"No version {request.Version} for {request.Platform}");
            }
            return new GetVersionDescriptionResult(JsonConvert.SerializeObject(
                upgrade.Descriptions.Select(d => new { Language = d.Key, Content = DesBuilder.Encrypt(d.Value) })));
        }
    }
}
