using System;
using System.Collections.Generic;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data
{
    /// <summary>
    /// A chat conversation kept locally: one-to-one, a group, or a course's group.
    /// </summary>
    public class LocalChatTable : LocalDbModelBase
    {
        public string Name { get; set; }

        public bool IsGroup { get; set; }

        public bool IsCourse { get; set; }

        public string MasterId { get; set; }

        public DateTime LastUpdateTime { get; set; }

        /// <summary>
        /// The members as the table was read; they are kept locally as LocalTableMember rows.
        /// </summary>
        public IEnumerable<LocalTableMember> TableMembers { get; set; }
    }
}
