// Part of the stand-in for the cloud server (see Program.cs).
using System.Collections.Generic;
using System.Linq;

namespace miviVel.Server
{
    /// <summary>
    /// A chat table: one-to-one between two friends, or a group's (MasterId is the group's
    /// creator, the table's id the group's).
    /// </summary>
    public class ChatTable
    {
        public string Id { get; }

        public string Name { get; }

        public string MasterId { get; }

        public bool IsGroup { get; }

        public List<string> MemberIds { get; }

        public ChatTable(string id, string name, string masterId, bool isGroup, IEnumerable<string> memberIds)
        {
            Id = id;
            Name = name;
            MasterId = masterId;
            IsGroup = isGroup;
            MemberIds = memberIds.ToList();
        }
    }
}
