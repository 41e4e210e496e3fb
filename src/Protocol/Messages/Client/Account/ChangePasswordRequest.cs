/*
 * Asks to change an account's password, sending the account id, the current password and the new
 * one as string elements. Values go in through the public constructor. They come back out of a
 * received message through the private one, which only Convert calls after matching the
 * ChangePasswordRequest tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class ChangePasswordRequest : ClientRequestMessage
    {
        public string AccountId { get; }

        public string OriginalPassword { get; }

        public string Password { get; }

        public ChangePasswordRequest(string accountId,string originalPassword,string password) : base(AccountTags.ChangePasswordRequest)
        {
            AccountId = accountId;
            AddMessage(AccountTags.AccountId, new StringElement(AccountId));
            OriginalPassword = originalPassword;
            // OriginalPassword and Password sit under different keys, so swapping the tags here or
            // in the decoder would exchange the old and new values.
            AddMessage(AccountTags.OriginalPassword, new StringElement(OriginalPassword));
            Password = password;
            AddMessage(AccountTags.Password, new StringElement(Password));
        }

        private ChangePasswordRequest(Message message) : base(message)
        {
            AccountId = GetElement<StringElement>(AccountTags.AccountId).Value;
            OriginalPassword = GetElement<StringElement>(AccountTags.OriginalPassword).Value;
            Password = GetElement<StringElement>(AccountTags.Password).Value;
        }

        public static ChangePasswordRequest Convert(Message message)
        {
            if (message.Tag != AccountTags.ChangePasswordRequest)
                return null;

            return new ChangePasswordRequest(message);
        }
    }
}
