/*
 * Message tag whose numeric id and name both come from one RemedicalTagId value.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
	class RemedicalTag : MessageTag
	{
		public RemedicalTag(RemedicalTagId id, TransferType type) : base((int)id, id.ToString(), type)
		{ }
	}
}
