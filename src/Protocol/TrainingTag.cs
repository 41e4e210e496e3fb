/*
 * Maps a TrainingTagId enum member to a MessageTag using its integer value and name.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// 培训相关的消息标签。
    /// </summary>
    internal class TrainingTag : MessageTag
    {
        public TrainingTag(TrainingTagId id, TransferType type)
            : base((int)id, id.ToString(), type)
        {
        }
    }
}
