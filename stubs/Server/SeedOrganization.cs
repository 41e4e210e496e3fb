// Part of the stand-in for the cloud server (see Program.cs).

namespace miviVel.Server
{
    /// <summary>
    /// An organization terminals belong to, in a country, a province (China only) and a city.
    /// </summary>
    public class SeedOrganization
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public string Country { get; set; }

        public string Province { get; set; }

        public string City { get; set; }
    }
}
