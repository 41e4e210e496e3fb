using System;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces.Data.Teaching
{
    /// <summary>
    /// A teaching class; TeacherId is set only for the classes the account teaches.
    /// </summary>
    public class ClassInfo
    {
        public string Id { get; set; }

        public string Name { get; set; }

        public string Description { get; set; }

        public DateTime CreateTime { get; set; }

        public int StudentCount { get; set; }

        public ClassState State { get; set; }

        public string TeacherId { get; set; }
    }
}
