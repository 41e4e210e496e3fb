/*
 * Builds and parses the request to create a group, which holds a group name, the creator's id and
 * the member ids. Each member id is stored as a UserAddressId entry inside one list element under
 * AddMemberIds. Convert returns null unless the tag is CreateGroup.
 */
using Alsaren.IUS.Common.Transfer;
using System.Collections.Generic;
using System.Linq;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    public class CreateGroupRequest : ClientRequestMessage
    {
        public string Name { get; }

        public string CreateUserId { get; }

        /// <summary>
        /// Assigning this after construction changes only the property; the member list element
        /// written by the constructor stays as it was.
        /// </summary>
        public IReadOnlyList<string> MemberIds { get; set; }

        public CreateGroupRequest(string name, string createUserId, string[] memberIds) : base(AddressBookTags.CreateGroup)
        {
            Name = name;
            CreateUserId = createUserId;
            // A null memberIds throws ArgumentNullException here, before any entry is added. The
            // array is copied, so later changes to it don't reach MemberIds.
            MemberIds = new List<string>(memberIds);

            AddMessage(AddressBookTags.GroupName, new StringElement(name));
            AddMessage(AddressBookTags.CreatorId, new StringElement(createUserId));

            var paramElement = new ListElement();
            foreach (var id in memberIds)
            {
                paramElement.AddMessage(AddressBookTags.UserAddressId, new StringElement(id));
            }

            AddMessage(AddressBookTags.AddMemberIds, paramElement);
        }

        private CreateGroupRequest(Message message) : base(message)
        {
            Name = GetElement<StringElement>(AddressBookTags.GroupName).Value;
            CreateUserId = GetElement<StringElement>(AddressBookTags.CreatorId).Value;
            // The ids are copied out of the list in stored order.
            MemberIds = new List<string>(GetElement<ListElement>(AddressBookTags.AddMemberIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
        }

        public new static CreateGroupRequest Convert(Message message)
        {
            if (message.Tag != AddressBookTags.CreateGroup)
                return null;

            return new CreateGroupRequest(message);
        }
    }
}
