/*
 * Builds a MessageTag from a TerminalTagId, passing its integer value, member name and
 * TransferType to the base.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// 终端标签定义
    /// </summary>
    class TerminalTag : MessageTag
    {
        public TerminalTag(TerminalTagId id, TransferType type)
            : base((int)id, id.ToString(), type)
        {
            
        }
    }
}
