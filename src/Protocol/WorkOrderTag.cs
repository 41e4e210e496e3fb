/*
 * Wraps a WorkOrderTagId's integer value and enum name, plus a TransferType, as a MessageTag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    class WorkOrderTag : MessageTag
    {
        public WorkOrderTag(WorkOrderTagId id, TransferType type)
            : base((int)id, id.ToString(), type)
        { 
        }
    }
}
