using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A group's name, creator and members as the server holds them.
    /// </summary>
    public class GroupDetail
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public bool IsDeleted { get; set; }

        public LocalUserAddress Creator { get; set; }

        public List<LocalTableMember> Members { get; set; }
    }
}
