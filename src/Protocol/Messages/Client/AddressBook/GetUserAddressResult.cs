/*
 * Reply wrapping one UserAddressMessage. The constructor appends the nested message directly.
 * Convert checks for the GetUserAddressResult tag, and the private constructor finds the nested
 * message under UserAddress and converts it back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetUserAddressResult : DictionaryMessage
    {
        public UserAddressMessage UserAddress { get; }

        public GetUserAddressResult(UserAddressMessage userAddress) : base(AddressBookTags.GetUserAddressResult)
        {
            UserAddress = userAddress;

            AddMessage(userAddress);
        }

        private GetUserAddressResult(Message message) : base(message)
        {
            // UserAddressMessage.Convert gives null if the element found there does not carry its
            // expected tag.
            UserAddress = UserAddressMessage.Convert(GetMessage(AddressBookTags.UserAddress));
        }

        public static GetUserAddressResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetUserAddressResult)
            {
                return null;
            }
            return new GetUserAddressResult(message);
        }
    }
}
