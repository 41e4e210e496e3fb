/*
 * Builds the address book protocol's table of static MessageTag objects, one per field or message,
 * each pairing an AddressBookTagId with the TransferType its value is declared as. InitializeTags
 * must run before any tag is read; it fills every property in declaration order and then sets a
 * flag, so later calls return at once and keep the first objects. Names ending in Request, Result
 * or Notification and names of actions are Dictionary tags, plural names are List tags, and single
 * values are String, Integer, Bool or Binary.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol
{
    /// <summary>
    /// The message tags of the address book (friends, groups, applies, system messages). Every
    /// property stays null until InitializeTags has run.
    /// </summary>
    internal class AddressBookTags
    {
        /// <summary>
        /// Starts false and becomes true only on the last line of InitializeTags, after every
        /// property holds a tag.
        /// </summary>
        private static bool _initialized;

        /// <summary>
        /// Setters are private, so InitializeTags is the only place a tag is assigned; every reader
        /// gets the same shared static instance.
        /// </summary>
        public static MessageTag UserPhone { get; private set; }
        public static MessageTag UserEmail { get; private set; }
        /// <summary>
        /// SmallHeadImage and HeadImage differ in transfer type: the small image is Binary, the
        /// full one String, as InitializeTags shows.
        /// </summary>
        public static MessageTag SmallHeadImage { get; private set; }
        public static MessageTag HeadImage { get; private set; }
        public static MessageTag Region { get; private set; }
        /// <summary>
        /// GenderType and RoleType are Integer tags, while Region, Hospital and Department around
        /// them are String.
        /// </summary>
        public static MessageTag GenderType { get; private set; }
        public static MessageTag Hospital { get; private set; }
        public static MessageTag Department { get; private set; }
        public static MessageTag RoleType { get; private set; }
        /// <summary>
        /// AddressId is a String tag, so address ids are carried as text, not as numbers.
        /// </summary>
        public static MessageTag AddressId { get; private set; }
        public static MessageTag AddressName { get; private set; }
        /// <summary>
        /// UserAddress is a Dictionary tag, a nested record, unlike the String fields declared just
        /// before it.
        /// </summary>
        public static MessageTag UserAddress { get; private set; }
        public static MessageTag NickName { get; private set; }
        public static MessageTag RemarkName { get; private set; }
        /// <summary>
        /// The WithFullNameMessage variants are Dictionary tags too, declared beside UserFirstName
        /// and UserLastName.
        /// </summary>
        public static MessageTag UserAddressWithFullNameMessage { get; private set; }
        public static MessageTag UserFirstName { get; private set; }
        public static MessageTag UserLastName { get; private set; }
        /// <summary>
        /// GroupMaster is a Dictionary, not an id string.
        /// </summary>
        public static MessageTag GroupMaster { get; private set; }
        public static MessageTag GroupMasterWithFullNameMessage { get; private set; }
        /// <summary>
        /// ApplyFriendNotification opens a run of apply tags: the notifications and ApplyAddress
        /// are Dictionary, ApplyId, ApplySenderId, ApplyTargetId and ApplyMessage are String, and
        /// ApplyType and ApplyResultStatus are Integer.
        /// </summary>
        public static MessageTag ApplyFriendNotification { get; private set; }
        public static MessageTag ApplyId { get; private set; }
        public static MessageTag ApplySenderId { get; private set; }
        public static MessageTag ApplyTargetId { get; private set; }
        public static MessageTag ApplyMessage { get; private set; }
        public static MessageTag ApplyFriendRejectNotification { get; private set; }
        public static MessageTag OtherPartyName { get; private set; }
        public static MessageTag ApplyAddress { get; private set; }
        public static MessageTag ApplyType { get; private set; }
        public static MessageTag ApplyAddressResult { get; private set; }
        /// <summary>
        /// ApplyResultStatus ends in Status, not Result, and is an Integer, unlike
        /// ApplyAddressResult just above it, which is a Dictionary.
        /// </summary>
        public static MessageTag ApplyResultStatus { get; private set; }
        public static MessageTag ApplyJoinGroupNotification { get; private set; }
        public static MessageTag GroupId { get; private set; }
        public static MessageTag ApplyNotAvailableNotification { get; private set; }
        public static MessageTag BeFriendsNotification { get; private set; }
        public static MessageTag OtherPartyId { get; private set; }
        /// <summary>
        /// ChangeGroupMembers is a Dictionary; AddMemberIds and RemoveMemberIds below are List
        /// tags, while the single UserAddressId is a String.
        /// </summary>
        public static MessageTag ChangeGroupMembers { get; private set; }
        public static MessageTag UserAddressId { get; private set; }
        public static MessageTag AddMemberIds { get; private set; }
        public static MessageTag RemoveMemberIds { get; private set; }
        public static MessageTag ChangeGroupName { get; private set; }
        public static MessageTag GroupName { get; private set; }
        public static MessageTag ChangeHeadImage { get; private set; }
        /// <summary>
        /// Contact and Contacts differ: the single one is a Dictionary, the plural a List;
        /// ContactId is a String and ContactIds a List.
        /// </summary>
        public static MessageTag Contact { get; private set; }
        public static MessageTag ContactId { get; private set; }
        public static MessageTag UserPhones { get; private set; }
        /// <summary>
        /// IsFriend is one of only two Bool tags in this class; IsDeleted is the other.
        /// </summary>
        public static MessageTag IsFriend { get; private set; }
        public static MessageTag ConversationMemberRemovedNotification { get; private set; }
        public static MessageTag CreateGroup { get; private set; }
        public static MessageTag CreatorId { get; private set; }
        /// <summary>
        /// Result tags here are Dictionary tags, like the request tags they follow, never scalars.
        /// </summary>
        public static MessageTag CreateGroupResult { get; private set; }
        public static MessageTag DeleteFriendNotification { get; private set; }
        public static MessageTag FriendId { get; private set; }
        public static MessageTag DeleteFriend { get; private set; }
        public static MessageTag DeleteFriendResult { get; private set; }
        public static MessageTag ChatTableId { get; private set; }
        public static MessageTag DismissGroup { get; private set; }
        public static MessageTag DuplicatedGroupName { get; private set; }
        public static MessageTag ExitGroup { get; private set; }
        public static MessageTag FindGroupAddresses { get; private set; }
        public static MessageTag AddressKeyword { get; private set; }
        public static MessageTag FindGroupAddressesResult { get; private set; }
        public static MessageTag Addresses { get; private set; }
        public static MessageTag FindUserAddresses { get; private set; }
        public static MessageTag FindUserAddressesResult { get; private set; }
        public static MessageTag FindUserFullAddressesRequest { get; private set; }
        public static MessageTag FindUserFullAddressesResult { get; private set; }
        public static MessageTag FriendApplyByOtherExistResult { get; private set; }
        /// <summary>
        /// GetAccountsByPhoneNumbersRequest and its Result bracket Contacts, a List tag.
        /// </summary>
        public static MessageTag GetAccountsByPhoneNumbersRequest { get; private set; }
        public static MessageTag Contacts { get; private set; }
        public static MessageTag GetAccountsByPhoneNumbersResult { get; private set; }
        /// <summary>
        /// GetAddresses and GetAddressesResult are a Dictionary pair, like the other Get tags
        /// below.
        /// </summary>
        public static MessageTag GetAddresses { get; private set; }
        public static MessageTag GetAddressesResult { get; private set; }
        public static MessageTag GetAllUserAddressRequest { get; private set; }
        public static MessageTag GetApplyFormsRequest { get; private set; }
        /// <summary>
        /// AccountId and ContactIds sit among the apply-form tags; AccountId is a String and
        /// ContactIds a List.
        /// </summary>
        public static MessageTag AccountId { get; private set; }
        public static MessageTag ContactIds { get; private set; }
        public static MessageTag GetApplyFormsResult { get; private set; }
        public static MessageTag GetGroupAddressDetail { get; private set; }
        public static MessageTag GroupAddressId { get; private set; }
        public static MessageTag GetGroupAddressDetailResult { get; private set; }
        public static MessageTag IsDeleted { get; private set; }
        /// <summary>
        /// GroupMembers is a List; GroupCreator, like GroupMaster, is a Dictionary.
        /// </summary>
        public static MessageTag GroupMembers { get; private set; }
        public static MessageTag GroupCreator { get; private set; }
        public static MessageTag GetGroupAddress { get; private set; }
        public static MessageTag GetGroupAddressResult { get; private set; }
        public static MessageTag GroupAddress { get; private set; }
        /// <summary>
        /// GetGroupFullDetailRequest carries the Request suffix while GetGroupAddressDetail above
        /// has none; both are Dictionary.
        /// </summary>
        public static MessageTag GetGroupFullDetailRequest { get; private set; }
        public static MessageTag GetGroupFullDetailResult { get; private set; }
        public static MessageTag GroupCreatorWithFullNameMessage { get; private set; }
        /// <summary>
        /// GetSystemMessagesReply is a third name form beside Request and Result, and is a
        /// Dictionary like them.
        /// </summary>
        public static MessageTag GetSystemMessagesReply { get; private set; }
        public static MessageTag SystemMessageId { get; private set; }
        public static MessageTag MessageIds { get; private set; }
        public static MessageTag GetSystemMessages { get; private set; }
        /// <summary>
        /// TargetUserId is a String like the other id tags; SystemMessages below is the List and
        /// SystemMessage the Dictionary.
        /// </summary>
        public static MessageTag TargetUserId { get; private set; }
        public static MessageTag GetSystemMessagesResult { get; private set; }
        public static MessageTag SystemMessages { get; private set; }
        /// <summary>
        /// GetUserAddressDetail and GetUserAddress are separate tags, each with its own Result.
        /// </summary>
        public static MessageTag GetUserAddressDetail { get; private set; }
        public static MessageTag GetUserAddressDetailResult { get; private set; }
        public static MessageTag GetUserAddress { get; private set; }
        public static MessageTag GetUserAddressResult { get; private set; }
        public static MessageTag GroupDismissedNotification { get; private set; }
        public static MessageTag SystemMessage { get; private set; }
        public static MessageTag SystemMessageContent { get; private set; }
        public static MessageTag SystemMessageType { get; private set; }
        /// <summary>
        /// JoinGroupNotification is a different tag from ApplyJoinGroupNotification declared
        /// earlier; both are Dictionary tags with separate ids.
        /// </summary>
        public static MessageTag JoinGroupNotification { get; private set; }
        public static MessageTag GroupMemberChangeNotification { get; private set; }
        /// <summary>
        /// UserAddressNotExist is a Dictionary tag although its name has no Result or Notification
        /// suffix.
        /// </summary>
        public static MessageTag UserAddressNotExist { get; private set; }
        public static MessageTag GroupNameChangedNotification { get; private set; }

        /// <summary>
        /// Builds every tag once; each line creates a new AddressBookTag, assignable to MessageTag,
        /// from the matching AddressBookTagId member and a TransferType.
        /// </summary>
        internal static void InitializeTags()
        {
            // A second call skips the whole block, so tags read earlier stay the same objects and
            // no caller sees them replaced.
            if (!_initialized)
            {
                // Assignments follow the declaration order above; a new tag needs a property, an
                // AddressBookTagId member and a line here, or it is never assigned.
                UserPhone = new AddressBookTag(AddressBookTagId.UserPhone, TransferType.String);
                UserEmail = new AddressBookTag(AddressBookTagId.UserEmail, TransferType.String);
                // SmallHeadImage is the only Binary tag in this class.
                SmallHeadImage = new AddressBookTag(AddressBookTagId.SmallHeadImage, TransferType.Binary);
                HeadImage = new AddressBookTag(AddressBookTagId.HeadImage, TransferType.String);
                Region = new AddressBookTag(AddressBookTagId.Region, TransferType.String);
                // The Integer tags here are GenderType, RoleType, ApplyType, ApplyResultStatus and
                // SystemMessageType.
                GenderType = new AddressBookTag(AddressBookTagId.GenderType, TransferType.Integer);
                Hospital = new AddressBookTag(AddressBookTagId.Hospital, TransferType.String);
                Department = new AddressBookTag(AddressBookTagId.Department, TransferType.String);
                // RoleType uses AddressBookTagId, so it is a different object from
                // AdminTags.RoleType even though the names match; the same holds for NickName and
                // GroupId.
                RoleType = new AddressBookTag(AddressBookTagId.RoleType, TransferType.Integer);
                AddressId = new AddressBookTag(AddressBookTagId.AddressId, TransferType.String);
                AddressName = new AddressBookTag(AddressBookTagId.AddressName, TransferType.String);
                UserAddress = new AddressBookTag(AddressBookTagId.UserAddress, TransferType.Dictionary);
                // NickName and RemarkName are both String tags, built side by side.
                NickName = new AddressBookTag(AddressBookTagId.NickName, TransferType.String);
                RemarkName = new AddressBookTag(AddressBookTagId.RemarkName, TransferType.String);
                UserAddressWithFullNameMessage = new AddressBookTag(AddressBookTagId.UserAddressWithFullNameMessage, TransferType.Dictionary);
                UserFirstName = new AddressBookTag(AddressBookTagId.UserFirstName, TransferType.String);
                UserLastName = new AddressBookTag(AddressBookTagId.UserLastName, TransferType.String);
                GroupMaster = new AddressBookTag(AddressBookTagId.GroupMaster, TransferType.Dictionary);
                GroupMasterWithFullNameMessage = new AddressBookTag(AddressBookTagId.GroupMasterWithFullNameMessage, TransferType.Dictionary);
                ApplyFriendNotification = new AddressBookTag(AddressBookTagId.ApplyFriendNotification, TransferType.Dictionary);
                // The apply ids are String tags, like every id tag in this class.
                ApplyId = new AddressBookTag(AddressBookTagId.ApplyId, TransferType.String);
                ApplySenderId = new AddressBookTag(AddressBookTagId.ApplySenderId, TransferType.String);
                ApplyTargetId = new AddressBookTag(AddressBookTagId.ApplyTargetId, TransferType.String);
                ApplyMessage = new AddressBookTag(AddressBookTagId.ApplyMessage, TransferType.String);
                ApplyFriendRejectNotification = new AddressBookTag(AddressBookTagId.ApplyFriendRejectNotification, TransferType.Dictionary);
                OtherPartyName = new AddressBookTag(AddressBookTagId.OtherPartyName, TransferType.String);
                ApplyAddress = new AddressBookTag(AddressBookTagId.ApplyAddress, TransferType.Dictionary);
                // ApplyType and ApplyResultStatus are Integer tags among the String and Dictionary
                // apply tags.
                ApplyType = new AddressBookTag(AddressBookTagId.ApplyType, TransferType.Integer);
                ApplyAddressResult = new AddressBookTag(AddressBookTagId.ApplyAddressResult, TransferType.Dictionary);
                ApplyResultStatus = new AddressBookTag(AddressBookTagId.ApplyResultStatus, TransferType.Integer);
                ApplyJoinGroupNotification = new AddressBookTag(AddressBookTagId.ApplyJoinGroupNotification, TransferType.Dictionary);
                GroupId = new AddressBookTag(AddressBookTagId.GroupId, TransferType.String);
                ApplyNotAvailableNotification = new AddressBookTag(AddressBookTagId.ApplyNotAvailableNotification, TransferType.Dictionary);
                // BeFriendsNotification, like every other Notification tag here, is a Dictionary.
                BeFriendsNotification = new AddressBookTag(AddressBookTagId.BeFriendsNotification, TransferType.Dictionary);
                OtherPartyId = new AddressBookTag(AddressBookTagId.OtherPartyId, TransferType.String);
                ChangeGroupMembers = new AddressBookTag(AddressBookTagId.ChangeGroupMembers, TransferType.Dictionary);
                UserAddressId = new AddressBookTag(AddressBookTagId.UserAddressId, TransferType.String);
                // AddMemberIds and RemoveMemberIds are List tags, so each can carry several ids.
                AddMemberIds = new AddressBookTag(AddressBookTagId.AddMemberIds, TransferType.List);
                RemoveMemberIds = new AddressBookTag(AddressBookTagId.RemoveMemberIds, TransferType.List);
                ChangeGroupName = new AddressBookTag(AddressBookTagId.ChangeGroupName, TransferType.Dictionary);
                GroupName = new AddressBookTag(AddressBookTagId.GroupName, TransferType.String);
                ChangeHeadImage = new AddressBookTag(AddressBookTagId.ChangeHeadImage, TransferType.Dictionary);
                Contact = new AddressBookTag(AddressBookTagId.Contact, TransferType.Dictionary);
                ContactId = new AddressBookTag(AddressBookTagId.ContactId, TransferType.String);
                // UserPhones is a List while UserPhone at the top is a String; every plural name
                // in this class is a List whatever type its singular has.
                UserPhones = new AddressBookTag(AddressBookTagId.UserPhones, TransferType.List);
                IsFriend = new AddressBookTag(AddressBookTagId.IsFriend, TransferType.Bool);
                ConversationMemberRemovedNotification = new AddressBookTag(AddressBookTagId.ConversationMemberRemovedNotification, TransferType.Dictionary);
                // CreateGroup and CreateGroupResult are both Dictionary; CreatorId between them is
                // a String.
                CreateGroup = new AddressBookTag(AddressBookTagId.CreateGroup, TransferType.Dictionary);
                CreatorId = new AddressBookTag(AddressBookTagId.CreatorId, TransferType.String);
                CreateGroupResult = new AddressBookTag(AddressBookTagId.CreateGroupResult, TransferType.Dictionary);
                DeleteFriendNotification = new AddressBookTag(AddressBookTagId.DeleteFriendNotification, TransferType.Dictionary);
                FriendId = new AddressBookTag(AddressBookTagId.FriendId, TransferType.String);
                DeleteFriend = new AddressBookTag(AddressBookTagId.DeleteFriend, TransferType.Dictionary);
                DeleteFriendResult = new AddressBookTag(AddressBookTagId.DeleteFriendResult, TransferType.Dictionary);
                // ChatTableId is a String id tag placed with the delete-friend tags.
                ChatTableId = new AddressBookTag(AddressBookTagId.ChatTableId, TransferType.String);
                DismissGroup = new AddressBookTag(AddressBookTagId.DismissGroup, TransferType.Dictionary);
                // DuplicatedGroupName is a Dictionary, though GroupName itself is a String.
                DuplicatedGroupName = new AddressBookTag(AddressBookTagId.DuplicatedGroupName, TransferType.Dictionary);
                ExitGroup = new AddressBookTag(AddressBookTagId.ExitGroup, TransferType.Dictionary);
                // Each Find tag here is a Dictionary, and AddressKeyword, a String, is built next
                // to FindGroupAddresses.
                FindGroupAddresses = new AddressBookTag(AddressBookTagId.FindGroupAddresses, TransferType.Dictionary);
                AddressKeyword = new AddressBookTag(AddressBookTagId.AddressKeyword, TransferType.String);
                FindGroupAddressesResult = new AddressBookTag(AddressBookTagId.FindGroupAddressesResult, TransferType.Dictionary);
                Addresses = new AddressBookTag(AddressBookTagId.Addresses, TransferType.List);
                FindUserAddresses = new AddressBookTag(AddressBookTagId.FindUserAddresses, TransferType.Dictionary);
                FindUserAddressesResult = new AddressBookTag(AddressBookTagId.FindUserAddressesResult, TransferType.Dictionary);
                FindUserFullAddressesRequest = new AddressBookTag(AddressBookTagId.FindUserFullAddressesRequest, TransferType.Dictionary);
                FindUserFullAddressesResult = new AddressBookTag(AddressBookTagId.FindUserFullAddressesResult, TransferType.Dictionary);
                // FriendApplyByOtherExistResult is built like the other Result tags, as a
                // Dictionary.
                FriendApplyByOtherExistResult = new AddressBookTag(AddressBookTagId.FriendApplyByOtherExistResult, TransferType.Dictionary);
                // Contacts is built between the phone-number request and result, matching the
                // declaration order.
                GetAccountsByPhoneNumbersRequest = new AddressBookTag(AddressBookTagId.GetAccountsByPhoneNumbersRequest, TransferType.Dictionary);
                Contacts = new AddressBookTag(AddressBookTagId.Contacts, TransferType.List);
                GetAccountsByPhoneNumbersResult = new AddressBookTag(AddressBookTagId.GetAccountsByPhoneNumbersResult, TransferType.Dictionary);
                GetAddresses = new AddressBookTag(AddressBookTagId.GetAddresses, TransferType.Dictionary);
                GetAddressesResult = new AddressBookTag(AddressBookTagId.GetAddressesResult, TransferType.Dictionary);
                GetAllUserAddressRequest = new AddressBookTag(AddressBookTagId.GetAllUserAddressRequest, TransferType.Dictionary);
                GetApplyFormsRequest = new AddressBookTag(AddressBookTagId.GetApplyFormsRequest, TransferType.Dictionary);
                AccountId = new AddressBookTag(AddressBookTagId.AccountId, TransferType.String);
                ContactIds = new AddressBookTag(AddressBookTagId.ContactIds, TransferType.List);
                GetApplyFormsResult = new AddressBookTag(AddressBookTagId.GetApplyFormsResult, TransferType.Dictionary);
                // GroupAddressId is the String id built between the group detail request and its
                // result.
                GetGroupAddressDetail = new AddressBookTag(AddressBookTagId.GetGroupAddressDetail, TransferType.Dictionary);
                GroupAddressId = new AddressBookTag(AddressBookTagId.GroupAddressId, TransferType.String);
                GetGroupAddressDetailResult = new AddressBookTag(AddressBookTagId.GetGroupAddressDetailResult, TransferType.Dictionary);
                // IsDeleted is Bool, the second and last Bool tag built here.
                IsDeleted = new AddressBookTag(AddressBookTagId.IsDeleted, TransferType.Bool);
                GroupMembers = new AddressBookTag(AddressBookTagId.GroupMembers, TransferType.List);
                GroupCreator = new AddressBookTag(AddressBookTagId.GroupCreator, TransferType.Dictionary);
                GetGroupAddress = new AddressBookTag(AddressBookTagId.GetGroupAddress, TransferType.Dictionary);
                GetGroupAddressResult = new AddressBookTag(AddressBookTagId.GetGroupAddressResult, TransferType.Dictionary);
                // GroupAddress is a Dictionary, while GroupAddressId above is a String.
                GroupAddress = new AddressBookTag(AddressBookTagId.GroupAddress, TransferType.Dictionary);
                GetGroupFullDetailRequest = new AddressBookTag(AddressBookTagId.GetGroupFullDetailRequest, TransferType.Dictionary);
                GetGroupFullDetailResult = new AddressBookTag(AddressBookTagId.GetGroupFullDetailResult, TransferType.Dictionary);
                GroupCreatorWithFullNameMessage = new AddressBookTag(AddressBookTagId.GroupCreatorWithFullNameMessage, TransferType.Dictionary);
                // GetSystemMessagesReply is built before GetSystemMessages, following the property
                // order, not request-then-reply order.
                GetSystemMessagesReply = new AddressBookTag(AddressBookTagId.GetSystemMessagesReply, TransferType.Dictionary);
                SystemMessageId = new AddressBookTag(AddressBookTagId.SystemMessageId, TransferType.String);
                MessageIds = new AddressBookTag(AddressBookTagId.MessageIds, TransferType.List);
                GetSystemMessages = new AddressBookTag(AddressBookTagId.GetSystemMessages, TransferType.Dictionary);
                TargetUserId = new AddressBookTag(AddressBookTagId.TargetUserId, TransferType.String);
                GetSystemMessagesResult = new AddressBookTag(AddressBookTagId.GetSystemMessagesResult, TransferType.Dictionary);
                // SystemMessages is a List; SystemMessage, built a few lines down, is a Dictionary
                // with String content and an Integer type.
                SystemMessages = new AddressBookTag(AddressBookTagId.SystemMessages, TransferType.List);
                GetUserAddressDetail = new AddressBookTag(AddressBookTagId.GetUserAddressDetail, TransferType.Dictionary);
                GetUserAddressDetailResult = new AddressBookTag(AddressBookTagId.GetUserAddressDetailResult, TransferType.Dictionary);
                GetUserAddress = new AddressBookTag(AddressBookTagId.GetUserAddress, TransferType.Dictionary);
                GetUserAddressResult = new AddressBookTag(AddressBookTagId.GetUserAddressResult, TransferType.Dictionary);
                // GroupDismissedNotification is a Dictionary like every Notification tag here.
                GroupDismissedNotification = new AddressBookTag(AddressBookTagId.GroupDismissedNotification, TransferType.Dictionary);
                SystemMessage = new AddressBookTag(AddressBookTagId.SystemMessage, TransferType.Dictionary);
                SystemMessageContent = new AddressBookTag(AddressBookTagId.SystemMessageContent, TransferType.String);
                // SystemMessageType is the last Integer tag built.
                SystemMessageType = new AddressBookTag(AddressBookTagId.SystemMessageType, TransferType.Integer);
                JoinGroupNotification = new AddressBookTag(AddressBookTagId.JoinGroupNotification, TransferType.Dictionary);
                GroupMemberChangeNotification = new AddressBookTag(AddressBookTagId.GroupMemberChangeNotification, TransferType.Dictionary);
                UserAddressNotExist = new AddressBookTag(AddressBookTagId.UserAddressNotExist, TransferType.Dictionary);
                GroupNameChangedNotification = new AddressBookTag(AddressBookTagId.GroupNameChangedNotification, TransferType.Dictionary);
                // Set only after every assignment, so if any constructor throws, the flag stays
                // false and the next call rebuilds all tags from the first line, replacing any
                // built before the failure.
                _initialized = true;
            }
        }
    }
}
