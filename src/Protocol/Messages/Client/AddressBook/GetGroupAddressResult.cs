/*
 * Reply wrapping one GroupAddressMessage. The constructor appends the nested message as it is.
 * Convert checks for the GetGroupAddressResult tag, and the private constructor finds the nested
 * message under GroupAddress and converts it back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetGroupAddressResult: DictionaryMessage
    {
        public GroupAddressMessage GroupAddress { get; }


        public GetGroupAddressResult(GroupAddressMessage groupAddress) : base(AddressBookTags.GetGroupAddressResult)
        {
            GroupAddress = groupAddress;
            // GroupAddressMessage is built with the GroupAddress tag, which is the tag the reading
            // constructor looks up.
            AddMessage(groupAddress);
        }

        private GetGroupAddressResult(Message message):base(message)
        {
            GroupAddress = GroupAddressMessage.Convert(GetMessage(AddressBookTags.GroupAddress));
        }

        public static GetGroupAddressResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetGroupAddressResult)
            {
                return null;
            }
            return new GetGroupAddressResult(message);
        }
    }
}
