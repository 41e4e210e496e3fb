// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;

namespace miviVel.Server
{
    public class SeedAccount
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Password { get; set; }

        public string Phone { get; set; }

        public string Email { get; set; }

        public string NickName { get; set; }

        /// <summary>
        /// The names of the features (plugins) the account has.
        /// </summary>
        public List<string> Features { get; set; } = new List<string>();
    }
}
