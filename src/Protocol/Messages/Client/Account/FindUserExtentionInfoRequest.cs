/*
 * Asks for a user's extension information by account id, stored as one string element under
 * AccountTags.AccountId. Unlike the client request messages, it derives straight from
 * DictionaryMessage. Convert returns null early for other tags and otherwise parses the id back.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class FindUserExtentionInfoRequest : DictionaryMessage
    {
        /// <summary>
        /// 登录账户
        /// </summary>
        public string AccountId { get; }

        public FindUserExtentionInfoRequest(string accountId) : base(AccountTags.FindUserExtentionInfoRequest)
        {
            AccountId = accountId;

            AddMessage(AccountTags.AccountId, new StringElement(accountId));
        }

        private FindUserExtentionInfoRequest(Message message):base(message)
        {
            AccountId = GetElement<StringElement>(AccountTags.AccountId).Value;
        }

        public static FindUserExtentionInfoRequest Convert(Message message)
        {
            if (message.Tag != AccountTags.FindUserExtentionInfoRequest)
            {
                return null;
            }

            return new FindUserExtentionInfoRequest(message);
        }
    }
}
