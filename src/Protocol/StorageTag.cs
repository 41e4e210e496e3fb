using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// Represent the message tag class.
    /// </summary>
    internal class StorageTag : MessageTag
    {
        /// <summary>
        /// Initializes a new instance of the StorageTag class.
        /// </summary>
        /// <param name="id">Message tag id</param>
        /// <param name="type">Transfer value type</param>
        public StorageTag(StorageTagId id, TransferType type)
            : base((int)id, id.ToString(), type)
        {
        }
    }
}
