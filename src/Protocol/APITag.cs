/*
 * Wraps an APITagId value as a MessageTag, taking its number and its member name.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
	internal class APITag : MessageTag
	{
		public APITag(APITagId id, TransferType type) : base((int)id, id.ToString(), type)
		{
		}
	}
}
