/*
 * Client request for the system messages of one target user. The user id is written and read under
 * TargetUserId. Convert returns null unless the message carries the GetSystemMessages tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetSystemMessagesRequest : ClientRequestMessage
    {
        public string TargetUserId { get; }

        public GetSystemMessagesRequest(string targetUserId) : base(AddressBookTags.GetSystemMessages)
        {
            TargetUserId = targetUserId;

            AddMessage(AddressBookTags.TargetUserId,new StringElement(targetUserId));
        }

        private GetSystemMessagesRequest(Message message):base(message)
        {
            TargetUserId = GetElement<StringElement>(AddressBookTags.TargetUserId).Value;
        }

        public new static GetSystemMessagesRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetSystemMessages)
            {
                return null;
            }
            return new GetSystemMessagesRequest(message);
        }
    }
}
