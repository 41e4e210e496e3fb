using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// A message tag whose numeric id and name both come from one ReportTagId member.
    /// </summary>
    internal class ReportTag : MessageTag
    {
        public ReportTag(ReportTagId id, TransferType type)
            : base((int)id, id.ToString(), type)
        {
        }
    }
}
