using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Local
{
    /// <summary>
    /// The accounts that signed in on one server, with this client's id there.
    /// </summary>
    public class AccountProfileItem
    {
        public string ServerAddress { get; set; }

        public string ClientId { get; set; }

        public List<AccountProfile> Profiles { get; set; } = new List<AccountProfile>();

        /// <summary>
        /// The profile signed in most recently, null when none is.
        /// </summary>
        public AccountProfile ProfileOfLastLogin => Profiles.OrderByDescending(p => p.LoginTime).FirstOrDefault();
    }
}
