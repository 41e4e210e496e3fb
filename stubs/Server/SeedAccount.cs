// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;
using Alsaren.miviVel.Protocol.Infrastructures;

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

        public GenderType Gender { get; set; }

        /// <summary>
        /// "country|province|city", as the client writes it.
        /// </summary>
        public string Region { get; set; }

        public string Hospital { get; set; }

        public string Department { get; set; }

        public byte[] SmallAvatar { get; set; }

        /// <summary>
        /// The avatar's file on the storage server.
        /// </summary>
        public string AvatarToken { get; set; }

        /// <summary>
        /// The names of the features (plugins) the account has.
        /// </summary>
        public List<string> Features { get; set; } = new List<string>();
    }
}
