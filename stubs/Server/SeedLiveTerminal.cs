// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;
using System.Linq;

namespace miviVel.Server
{
    public class SeedLiveTerminal
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Model { get; set; }

        public string OrganizationId { get; set; }

        public string OrganizationDescription { get; set; }

        public bool Online { get; set; }

        /// <summary>
        /// Whether the terminal also sends its camera's video.
        /// </summary>
        public bool CameraLive { get; set; }

        public bool SupportLive { get; set; } = true;

        /// <summary>
        /// The cover: a file of the storage server, or the name of a recommended poster.
        /// </summary>
        public string FileToken { get; set; }

        public bool IsRecommendedPoster { get; set; }

        /// <summary>
        /// The accounts the terminal is assigned to.
        /// </summary>
        public List<string> AccountIds { get; set; } = new List<string>();

        /// <summary>
        /// An account assigns the terminal to itself by this id, or by its name and password.
        /// </summary>
        public string UniqueId { get; set; }

        public string Password { get; set; }

        /// <summary>
        /// The account that registered the terminal; only it may change the terminal's info.
        /// </summary>
        public string CreatorId { get; set; }

        /// <summary>
        /// The accounts its live video was shared with in a chat.
        /// </summary>
        public List<string> SharedAccountIds { get; set; } = new List<string>();

        /// <summary>
        /// Whether the account is given the terminal or had its live video shared.
        /// </summary>
        public bool IsOpenableBy(string accountId)
        {
            lock (SharedAccountIds)
            {
                return AccountIds.Contains(accountId) || SharedAccountIds.Contains(accountId);
            }
        }

        public void ShareWith(IEnumerable<string> accountIds)
        {
            lock (SharedAccountIds)
            {
                SharedAccountIds.AddRange(accountIds.Except(SharedAccountIds).ToList());
            }
        }
    }
}
