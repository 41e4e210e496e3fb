using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Remedical
{
    /// <summary>
    /// The user who wrote an image comment.
    /// </summary>
    public class UserInfoMessage : DictionaryMessage
    {
        public string Id { get; }

        public UserInfoMessage(string id)
            : base(RemedicalTags.RemedicalUserInfo)
        {
            Id = id;
            AddMessage(RemedicalTags.UserId, new StringElement(id));
        }

        private UserInfoMessage(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(RemedicalTags.UserId).Value;
        }

        /// <summary>
        /// Returns null unless the tag is RemedicalUserInfo.
        /// </summary>
        public static UserInfoMessage Convert(Message message)
        {
            return message.Tag != RemedicalTags.RemedicalUserInfo ? null : new UserInfoMessage(message);
        }
    }
}
