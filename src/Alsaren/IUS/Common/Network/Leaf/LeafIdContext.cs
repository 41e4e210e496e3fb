using System;
using Alsaren.IUS.Common.Utilities.Executors;

namespace Alsaren.IUS.Common.Network.Leaf
{
    /// <summary>
    /// Gives a leaf its id, new for each context.
    /// </summary>
    public class LeafIdContext : IIdContext
    {
        public string Id { get; } = Guid.NewGuid().ToString("N");
    }
}
