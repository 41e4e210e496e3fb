/*
 * Group address entry that adds no fields of its own. It passes the GroupAddress tag, the id and
 * the name to AddressBaseMessagee. Convert returns null for any other tag and otherwise rebuilds
 * the entry from the message.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GroupAddressMessage : AddressBaseMessagee
    {
        public GroupAddressMessage(string id, string name) : base(AddressBookTags.GroupAddress, id, name)
        {
        }

        GroupAddressMessage(Message message):base(message){
        }

        public static GroupAddressMessage Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GroupAddress)
            {
                return null;
            }
            return new GroupAddressMessage(message);
        }
    }
}
