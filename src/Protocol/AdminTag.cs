using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// A message tag whose numeric id and name both come from one AdminTagId member.
    /// </summary>
    internal class AdminTag : MessageTag
    {
        public AdminTag(AdminTagId id, TransferType type)
            : base((int)id, id.ToString(), type)
        {
        }
    }
}
