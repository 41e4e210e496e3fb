/*
 * Four immutable change notices, each implementing IChangedContactInfo. Each carries a contact ID
 * plus one changed value: avatar bytes, display name, remark name or full name. A receiver tells
 * which field changed from the concrete type, since no notice carries a field selector.
 */
namespace Alsaren.miviVel.Common.Client.Shared.Managers.Interfaces
{
    public class ChangedContactAvatar : IChangedContactInfo
    {

        /// <summary>
        /// The avatar array reference is stored as passed, so a null avatar stays null here, unlike
        /// the sender avatar in ApplyBeFriendEventArgs.
        /// </summary>
        public ChangedContactAvatar(string contactId, byte[] smallAvatar)
        {
            ContactId = contactId;
            SmallAvatar = smallAvatar;
        }
        
        public string ContactId { get; }
        /// <summary>
        /// 最新头像
        /// </summary>
        public byte[] SmallAvatar { get; }
    }

    public class ChangedContactDisplayName : IChangedContactInfo
    {

        public ChangedContactDisplayName(string contactId, string displayName)
        {
            ContactId = contactId;
            DisplayName = displayName;
        }

        public string ContactId { get; }

        public string DisplayName { get; }
    }

    public class ChangedContactRemarkName : IChangedContactInfo
    {
        public string ContactId { get; }

        public string RemarkName { get; }

        public ChangedContactRemarkName(string contactId, string remarkName)
        {
            ContactId = contactId;
            RemarkName = remarkName;
        }
    }

    public class ChangedContactFullName : IChangedContactInfo
    {
        public string ContactId { get; }

        public string FullName { get; }

        public ChangedContactFullName(string contactId, string fullName)
        {
            ContactId = contactId;
            FullName = fullName;
        }
    }
}
