using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// An entry of the phone's contacts and the cloud user whose phone it holds, if any.
    /// </summary>
    public class ContactInfo
    {
        public string ContactId { get; set; }

        public string ContactName { get; set; }

        public List<string> Phones { get; set; }

        public LocalUserAddress UserAddress { get; set; }

        public bool IsFriend { get; set; }
    }
}
