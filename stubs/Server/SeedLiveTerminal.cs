// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;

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
    }
}
