/*
 * Defines address-book event messages: a system message with an id, text and type, a join-group
 * notice that nests a group address fragment, member-change and name-change notices keyed by group
 * id, and a result for a user address that was not found. Each follows the same pattern. A
 * building constructor stores values in properties and adds them as tagged elements, a Message
 * constructor reads them back by those tags, and Convert returns a new instance only for a
 * matching tag and null otherwise.
 */
using Alsaren.IUS.Common.IO;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    /// <summary>
    ///     系统消息事件
    /// </summary>
    internal class SystemMessage : DictionaryMessage
    {
        public string Id { get; }
        public string MessageContent { get; }
        public SystemMessageType Type { get; }

        public SystemMessage(string id, string messageContent, SystemMessageType type) : base(AddressBookTags.SystemMessage)
        {
            Id = id;
            MessageContent = messageContent;
            Type = type;
            AddMessage(AddressBookTags.SystemMessageId, new StringElement(id));
            AddMessage(AddressBookTags.SystemMessageContent, new StringElement(messageContent));
            // The enum is sent as its int value in an IntegerElement, and the parsing constructor
            // casts it back.
            AddMessage(AddressBookTags.SystemMessageType, new IntegerElement((int)type));
        }

        private SystemMessage(Message message) : base(message)
        {
            Id = this.GetElement<StringElement>(AddressBookTags.SystemMessageId).Value;
            MessageContent = this.GetElement<StringElement>(AddressBookTags.SystemMessageContent).Value;
            // The int is cast back without a range check, so a number that matches no declared
            // SystemMessageType member produces an unnamed enum value instead of an error.
            Type = (SystemMessageType)this.GetElement<IntegerElement>(AddressBookTags.SystemMessageType).Value;
        }

        public static SystemMessage Convert(Message message)
        {
            return message.Tag == AddressBookTags.SystemMessage ? new SystemMessage(message) : null;
        }
    }

    /// <summary>
    ///     加入群聊事件
    /// </summary>
    internal class JoinGroupNotification : DictionaryMessage
    {
        public GroupAddressMessage Group { get; }

        public JoinGroupNotification(string groupId, string groupName) : base(AddressBookTags.JoinGroupNotification)
        {
            // The group is built as a whole GroupAddressMessage and added as one nested message,
            // not as separate id and name elements.
            Group = new GroupAddressMessage(groupId, groupName);
            AddMessage(Group);
        }

        private JoinGroupNotification(Message message) : base(message)
        {
            // Parsing fetches the nested message by AddressBookTags.GroupAddress and hands it to
            // GroupAddressMessage.Convert. That tag must be the one the nested fragment was added
            // under, or Group will not be filled from it.
            Group = GroupAddressMessage.Convert(GetMessage(AddressBookTags.GroupAddress));
        }

        public static JoinGroupNotification Convert(Message message)
        {
            return message.Tag == AddressBookTags.JoinGroupNotification ? new JoinGroupNotification(message) : null;
        }
    }

    /// <summary>
    ///     群成员变化命令
    /// </summary>
    internal class GroupMemberChangeNotification : DictionaryMessage
    {
        public string GroupId { get; }

        /// <summary>
        /// Only the group id is carried, with no member list.
        /// </summary>
        public GroupMemberChangeNotification(string groupId) : base(AddressBookTags.GroupMemberChangeNotification)
        {
            GroupId = groupId;
            AddMessage(AddressBookTags.GroupId, new StringElement(GroupId));
        }

        private GroupMemberChangeNotification(Message message) : base(message)
        {
            GroupId = this.GetElement<StringElement>(AddressBookTags.GroupId).Value;
        }

        public static GroupMemberChangeNotification Convert(Message message)
        {
            return message.Tag == AddressBookTags.GroupMemberChangeNotification ? new GroupMemberChangeNotification(message) : null;
        }
    }

    /// <summary>
    ///     用户地址没找到事件
    /// </summary>
    public class UserAddressNotExistResult : DictionaryMessage
    {
        public string UserAddressId { get; }

        public UserAddressNotExistResult(string userAddressId) : base(AddressBookTags.UserAddressNotExist)
        {
            UserAddressId = userAddressId;
            AddMessage(AddressBookTags.UserAddressId, new StringElement(UserAddressId));
        }

        /// <summary>
        /// This parsing constructor is public, unlike the private ones of the other messages here.
        /// Code can therefore build the result from any Message directly, skipping the tag check in
        /// Convert.
        /// </summary>
        public UserAddressNotExistResult(Message message) : base(message)
        {
            UserAddressId = this.GetElement<StringElement>(AddressBookTags.UserAddressId).Value;
        }

        public static UserAddressNotExistResult Convert(Message message)
        {
            return message.Tag == AddressBookTags.UserAddressNotExist ? new UserAddressNotExistResult(message) : null;
        }

    }

    /// <summary>
    ///     群名称修改事件
    /// </summary>
    public class GroupNameChangedNotification : DictionaryMessage
    {
        public string GroupId { get; }
        public string GroupName { get; }

        /// <summary>
        /// Each value is assigned to its property and then written under its tag, id first. The
        /// parsing constructor reads GroupId and GroupName back by tag.
        /// </summary>
        public GroupNameChangedNotification(string groupId, string groupName) : base(AddressBookTags.GroupNameChangedNotification)
        {
            GroupId = groupId;
            AddMessage(AddressBookTags.GroupId, new StringElement(groupId));
            GroupName = groupName;
            AddMessage(AddressBookTags.GroupName, new StringElement(groupName));
        }

        private GroupNameChangedNotification(Message message) : base(message)
        {
            GroupId = this.GetElement<StringElement>(AddressBookTags.GroupId).Value;
            GroupName = this.GetElement<StringElement>(AddressBookTags.GroupName).Value;
        }

        public static GroupNameChangedNotification Convert(Message message)
        {
            return message.Tag == AddressBookTags.GroupNameChangedNotification ? new GroupNameChangedNotification(message) : null;
        }
    }
}
