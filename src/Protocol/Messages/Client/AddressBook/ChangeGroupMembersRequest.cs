/*
 * Requests adding and removing members of one group. The group id is a string element, and each of
 * the two id lists becomes a list element whose entries are string elements tagged UserAddressId.
 * The constructor copies both inputs into lists for the properties. Convert checks the
 * ChangeGroupMembers tag, and the private constructor rebuilds the lists by casting each entry
 * back to a string element.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ChangeGroupMembersRequest : ClientRequestMessage
    {
        public string GroupId { get; }
        public IReadOnlyList<string> AddMemberIds { get; private set; }
        public IReadOnlyList<string> RemoveMemberIds { get; private set; }

        public ChangeGroupMembersRequest(string groupId,
            IEnumerable<string> addMemberIds,
            IEnumerable<string> removeMemberIds) : base(AddressBookTags.ChangeGroupMembers)
        {
            GroupId = groupId;
            AddMessage(AddressBookTags.GroupId, new StringElement(groupId));
            // An input that is already an IList is used as it is, otherwise it is enumerated once
            // into a list, so a lazy sequence is not enumerated twice; a null argument makes
            // ToList throw ArgumentNullException.
            var addMembersList = (addMemberIds as IList<string>) ?? addMemberIds.ToList();
            // The property gets its own copy, so later changes to the caller's list do not appear
            // in AddMemberIds.
            AddMemberIds = new List<string>(addMembersList.ToList());
            var addMemberListElement = new ListElement();
            foreach (var x in addMembersList)
            {
                addMemberListElement.AddMessage(AddressBookTags.UserAddressId, new StringElement(x));
            }
            AddMessage(AddressBookTags.AddMemberIds, addMemberListElement);
            var removeMemberList = (removeMemberIds as IList<string>) ?? removeMemberIds.ToList();
            RemoveMemberIds = new List<string>(removeMemberList);
            var removeMemberListElement = new ListElement();
            foreach (var x in removeMemberList)
            {
                removeMemberListElement.AddMessage(AddressBookTags.UserAddressId, new StringElement(x));
            }
            AddMessage(AddressBookTags.RemoveMemberIds, removeMemberListElement);
        }

        private ChangeGroupMembersRequest(Message message) : base(message)
        {
            GroupId = GetElement<StringElement>(AddressBookTags.GroupId).Value;
            // An entry whose element is not a StringElement makes the cast throw
            // InvalidCastException.
            AddMemberIds = new List<string>(GetElement<ListElement>(AddressBookTags.AddMemberIds).Value
                .Select(x => ((StringElement)x.Element).Value).ToArray());
            RemoveMemberIds = new List<string>(GetElement<ListElement>(AddressBookTags.RemoveMemberIds).Value
                .Select(x => ((StringElement)x.Element).Value).ToArray());
        }

        public static ChangeGroupMembersRequest Convert(Message message)
        {
            return message.Tag == AddressBookTags.ChangeGroupMembers ? new ChangeGroupMembersRequest(message) : null;
        }
    }
}
