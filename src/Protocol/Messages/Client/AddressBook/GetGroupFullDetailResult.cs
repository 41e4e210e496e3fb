/*
 * Full-name variant of the group detail reply. It carries the name, the deleted flag, the creator
 * and master with first and last names, and the member addresses with full names. The public
 * constructor writes the scalar fields, appends the creator and master, and registers an empty
 * member list for Add to fill. Convert checks the tag before the message constructor reads each
 * part back. Creator and master are looked up under GroupCreatorWithFullNameMessage and
 * GroupMasterWithFullNameMessage, the tags those types pass to their base.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetGroupFullDetailResult:DictionaryMessage
    {
        public string Name { get; }

        public bool IsDelete { get; }

        public GroupCreatorWithFullNameMessage Creator { get; }

        public GroupMasterWithFullNameMessage Master { get; }

        private readonly ListElement _members;
        /// <summary>
        /// Every read converts each stored entry again through the method group
        /// UserAddressWithFullNameMessage.Convert and returns a new list.
        /// </summary>
        public IEnumerable<UserAddressWithFullNameMessage> Members =>
            _members.Value.Select(UserAddressWithFullNameMessage.Convert).ToList();

        public GetGroupFullDetailResult(string groupName, bool isDelete, GroupCreatorWithFullNameMessage creator, GroupMasterWithFullNameMessage master) : base(AddressBookTags.GetGroupFullDetailResult)
        {
            Name = groupName;
            AddMessage(AddressBookTags.GroupName, new StringElement(groupName));
            IsDelete = isDelete;
            AddMessage(AddressBookTags.IsDeleted, new BoolElement(isDelete));

            Creator = creator;
            // Appended under the creator's own tag, GroupCreatorWithFullNameMessage, which is
            // where the reading constructor looks.
            AddMessage(creator);
            Master = master;
            AddMessage(master);

            _members = new ListElement();
            AddMessage(AddressBookTags.GroupMembers, _members);
        }

        public GetGroupFullDetailResult(Message message) : base(message)
        {
            Name = GetElement<StringElement>(AddressBookTags.GroupName).Value;
            IsDelete = GetElement<BoolElement>(AddressBookTags.IsDeleted).Value;
            Creator = GroupCreatorWithFullNameMessage.Convert(GetMessage(AddressBookTags.GroupCreatorWithFullNameMessage));
            Master = GroupMasterWithFullNameMessage.Convert(GetMessage(AddressBookTags.GroupMasterWithFullNameMessage));
            _members = GetElement<ListElement>(AddressBookTags.GroupMembers);
        }

        /// <summary>
        /// Appends to the ListElement registered under GroupMembers, so members are added after
        /// construction, one call each.
        /// </summary>
        public void Add(UserAddressWithFullNameMessage userAddressMessage)
        {
            _members.AddMessage(userAddressMessage);
        }

        /// <summary>
        /// Hides the inherited Convert and returns null unless the tag is GetGroupFullDetailResult.
        /// </summary>
        public new static GetGroupFullDetailResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetGroupFullDetailResult)
            {
                return null;
            }
            return new GetGroupFullDetailResult(message);
        }
    }
}
