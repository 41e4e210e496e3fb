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

        public string OrganizationDescription { get; set; }

        public bool Online { get; set; }

        /// <summary>
        /// Whether the terminal also sends its camera's video.
        /// </summary>
        public bool CameraLive { get; set; }

        public List<string> AccountIds { get; set; } = new List<string>();
    }
}
