/*
 * Carries the id of an account whose password was changed, sent under the
 * UserPasswordChangedByAdmin tag and not a tag named after the class. The constructor and Convert
 * both use that tag. Renaming one without the other would make Convert return null for every such
 * message.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class ChangeUserPasswordNotification : DictionaryMessage
    {
        public string AccountId { get; }

        public ChangeUserPasswordNotification(string accountId) : base(AccountTags.UserPasswordChangedByAdmin)
        {
            AccountId = accountId;
            AddMessage(AccountTags.AccountId, new StringElement(accountId));
        }

        private ChangeUserPasswordNotification(Message message) : base(message)
        {
            AccountId = GetElement<StringElement>(AccountTags.AccountId).Value;
        }

        public static ChangeUserPasswordNotification Convert(Message message)
        {
            if (message.Tag != AccountTags.UserPasswordChangedByAdmin)
                return null;

            return new ChangeUserPasswordNotification(message);
        }
    }
}
