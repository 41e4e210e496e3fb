/*
 * Pairs an application id with its name as two string elements, and also serves as the item type
 * nested in the lists of GetUsersInfoResult and NewGetAccountDetailInfoSuccess. The private
 * decoding constructor is reachable only through Convert, which returns null when the tag is not
 * ApplicationInfoMessage. Those list decoders pass Convert straight to Select.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class ApplicationInfoMessage : DictionaryMessage
    {
        public string ApplicationId { get; }

        public string ApplicationName { get; }

        public ApplicationInfoMessage(string applicationId, string applicationName) : base(AccountTags.ApplicationInfoMessage)
        {
            ApplicationId = applicationId;
            AddMessage(AccountTags.ApplicationId, new StringElement(applicationId));
            ApplicationName = applicationName;
            AddMessage(AccountTags.ApplicationName, new StringElement(applicationName));
        }

        private ApplicationInfoMessage(Message message) : base(message)
        {
            ApplicationId = GetElement<StringElement>(AccountTags.ApplicationId).Value;
            ApplicationName = GetElement<StringElement>(AccountTags.ApplicationName).Value;
        }

        public static ApplicationInfoMessage Convert(Message message)
        {
            if (message.Tag != AccountTags.ApplicationInfoMessage)
                return null;

            return new ApplicationInfoMessage(message);
        }
    }
}
