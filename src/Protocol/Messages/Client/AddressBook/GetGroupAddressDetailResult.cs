/*
 * Describes one group in a detail reply: its name, a deleted flag, the creator, the master and the
 * member addresses. The public constructor writes the name and flag under their tags, appends the
 * creator and master messages under their own tags, and registers an empty member list that Add
 * fills later. Convert checks the tag, and the private constructor reads every part back,
 * converting creator and master from the nested messages found under GroupCreator and GroupMaster.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    class GetGroupAddressDetailResult:DictionaryMessage
    {        public string Name { get; }

        public bool IsDelete { get; }

        public GroupCreatorMessage Creator { get; }

        public GroupMasterMessage Master { get; }

        private readonly ListElement _members;
        /// <summary>
        /// Every read converts each stored entry again and returns a new list, so two reads never
        /// share the same item instances.
        /// </summary>
        public IEnumerable<UserAddressMessage> Members => _members.Value.Select(x => UserAddressMessage.Convert(x)).ToList();

        public GetGroupAddressDetailResult(string groupName, bool isDelete, GroupCreatorMessage creator, GroupMasterMessage master) : base(AddressBookTags.GetGroupAddressDetailResult)
        {
            Name = groupName;
            AddMessage(AddressBookTags.GroupName,new StringElement(groupName));
            IsDelete = isDelete;
            AddMessage(AddressBookTags.IsDeleted,new BoolElement(isDelete));

            Creator = creator;
            // The creator and master are appended without an explicit tag; the reading side finds
            // them under GroupCreator and GroupMaster.
            AddMessage(creator);
            Master = master;
            AddMessage(master);

            _members = new ListElement();
            AddMessage(AddressBookTags.GroupMembers,_members);
        }

        private GetGroupAddressDetailResult(Message message):base(message)
        {
            Name = GetElement<StringElement>(AddressBookTags.GroupName).Value;
            IsDelete = GetElement<BoolElement>(AddressBookTags.IsDeleted).Value;
            Creator = GroupCreatorMessage.Convert(GetMessage(AddressBookTags.GroupCreator));
            Master = GroupMasterMessage.Convert(GetMessage(AddressBookTags.GroupMaster));
            _members = GetElement<ListElement>(AddressBookTags.GroupMembers);
        }

        /// <summary>
        /// Appends to the same ListElement the constructor registered under GroupMembers. Members
        /// are added one by one after construction and are not passed to the constructor.
        /// </summary>
        public void Add(UserAddressMessage userAddressMessage)
        {
            _members.AddMessage(userAddressMessage);
        }

        /// <summary>
        /// Declared with new, so it hides the inherited Convert. It returns null unless the tag is
        /// GetGroupAddressDetailResult.
        /// </summary>
        public new static GetGroupAddressDetailResult Convert(Message message)
        {
            if (message.Tag != AddressBookTags.GetGroupAddressDetailResult)
            {
                return null;
            }
            return new GetGroupAddressDetailResult(message);
        }
    }
}
