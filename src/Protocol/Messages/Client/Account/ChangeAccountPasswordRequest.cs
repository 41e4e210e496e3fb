/*
 * Asks to set a new password for an account of a given LoginType. The value constructor writes the
 * id and password as strings and the type as its integer value. The private decoding constructor,
 * used only by Convert, reads them back under the same tags.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class ChangeAccountPasswordRequest : ClientRequestMessage
    {
        public string AccountId { get; }

        public string Password { get; }

        public LoginType AccountType { get; }

        public ChangeAccountPasswordRequest(string accountId,string password,LoginType accountType) : base (AccountTags.ChangeAccountPassword)
        {
            AccountId = accountId;
            AddMessage(AccountTags.AccountId, new StringElement(accountId));
            Password = password;
            AddMessage(AccountTags.Password, new StringElement(password));
            AccountType = accountType;
            AddMessage(AccountTags.AccountType, new IntegerElement((int)accountType));
        }

        private ChangeAccountPasswordRequest(Message message) : base(message)
        {
            AccountId = GetElement<StringElement>(AccountTags.AccountId).Value;
            Password = GetElement<StringElement>(AccountTags.Password).Value;
            // The integer is cast back to LoginType without a range check, so an unknown number
            // yields an undefined enum value instead of an error.
            AccountType = (LoginType)GetElement<IntegerElement>(AccountTags.AccountType).Value;
        }

        public static ChangeAccountPasswordRequest Convert(Message message)
        {
            if (message.Tag != AccountTags.ChangeAccountPassword)
                return null;

            return new ChangeAccountPasswordRequest(message);
        }
    }
}
