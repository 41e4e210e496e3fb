/*
 * Pairs a user id with a nickname as two string elements under the SearchUsersMessage tag, and
 * Convert returns null for other tags. GetUsersInfoResult uses SearchUsersMessage only as the key
 * of its result list, which it fills with ApplicationInfoMessage items, not instances of this
 * class.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class SearchUsersMessage : DictionaryMessage
    {
        public string UserId { get; }

        public string NickName { get; }

        public SearchUsersMessage(string userId,string nickName) : base (AccountTags.SearchUsersMessage)
        {
            UserId = userId;
            AddMessage(AccountTags.UserId, new StringElement(userId));
            NickName = nickName;
            AddMessage(AccountTags.NickName, new StringElement(nickName));
        }

        private SearchUsersMessage(Message message) : base(message)
        {
            UserId = GetElement<StringElement>(AccountTags.UserId).Value;
            NickName = GetElement<StringElement>(AccountTags.NickName).Value;
        }

        public static SearchUsersMessage Convert(Message message)
        {
            if (message.Tag != AccountTags.SearchUsersMessage)
                return null;

            return new SearchUsersMessage(message);
        }
    }
}
