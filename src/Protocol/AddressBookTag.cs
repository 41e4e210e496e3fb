/*
 * Lets a MessageTag be built from an AddressBookTagId, using its numeric value and enum name.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    class AddressBookTag : MessageTag
    {
        public AddressBookTag(AddressBookTagId id, TransferType type) : base((int)id, id.ToString(), type)
        {
        }
    }
}
