/*
 * Sends a member id under UserAddressId and a group id under GroupId in a request tagged
 * ExitGroup. The private constructor reads both back. It is reached through Convert, which returns
 * null when the tag doesn't match.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class ExitGroupRequest : ClientRequestMessage
    {
        public string MemberId { get; }

        public string GroupId { get; }

        public ExitGroupRequest(string memberId, string groupId) : base(AddressBookTags.ExitGroup)
        {
            MemberId = memberId;
            AddMessage(AddressBookTags.UserAddressId, new StringElement(memberId));

            GroupId = groupId;
            AddMessage(AddressBookTags.GroupId, new StringElement(groupId));
        }

        private ExitGroupRequest(Message message) : base(message)
        {
            // The member id is read with the UserAddressId key, matching how the public
            // constructor wrote it.
            MemberId = GetElement<StringElement>(AddressBookTags.UserAddressId).Value;
            GroupId = GetElement<StringElement>(AddressBookTags.GroupId).Value;
        }

        public new static ExitGroupRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.ExitGroup)
                return null;

            return new ExitGroupRequest(message);
        }
    }
}
