using System.Collections.Generic;
using System.Threading.Tasks;
using Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data;

namespace Alsaren.miviVel.Common.Client.Shared.Common.Interfaces
{
    /// <summary>
    /// The contacts of the device the client runs on.
    /// </summary>
    public interface IContactsHelper
    {
        /// <summary>
        /// The name and phone number of each contact of the device.
        /// </summary>
        Task<IEnumerable<ContactInfo>> GetContacts();
    }
}
