using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages
{
    /// <summary>
    /// An application (feature) a user may be given: its id and name.
    /// </summary>
    internal class ApplicationInfoMessage : DictionaryMessage
    {
        public string ApplicationId { get; }

        public string ApplicationName { get; }

        public ApplicationInfoMessage(string applicationId, string applicationName)
            : base(AccountTags.ApplicationInfoMessage)
        {
            ApplicationId = applicationId;
            ApplicationName = applicationName;
            AddMessage(AccountTags.ApplicationId, new StringElement(applicationId));
            AddMessage(AccountTags.ApplicationName, new StringElement(applicationName));
        }

        private ApplicationInfoMessage(Message message)
            : base(message)
        {
            ApplicationId = GetElement<StringElement>(AccountTags.ApplicationId).Value;
            ApplicationName = GetElement<StringElement>(AccountTags.ApplicationName).Value;
        }

        /// <summary>
        /// Returns null when the tag is not ApplicationInfoMessage.
        /// </summary>
        public static ApplicationInfoMessage Convert(Message message)
        {
            return message.Tag != AccountTags.ApplicationInfoMessage ? null : new ApplicationInfoMessage(message);
        }
    }
}
