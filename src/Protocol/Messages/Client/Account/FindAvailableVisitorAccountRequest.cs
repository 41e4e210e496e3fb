/*
 * Carries a client request to find an available visitor account, sending an account id and a
 * session id as string elements under AccountTags keys. The public constructor builds the outgoing
 * message. Convert checks a received Message's tag and, only on a match, rebuilds the request by
 * reading both elements back.
 */
using System;

using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class FindAvailableVisitorAccountRequest : ClientRequestMessage
    {
        /// <summary>
        /// 登录账户
        /// </summary>
        public string AccountId { get; }

        public string SessionId { get; }

        /// <summary>
        /// Both arguments default to empty strings, so a call with no arguments still adds two
        /// string elements rather than nulls.
        /// </summary>
        public FindAvailableVisitorAccountRequest(string accountId = "", string sessionId = "") : base(AccountTags.FindAvailableVisitorAccountRequest)
        {
            AccountId = accountId;
            SessionId = sessionId;
           
            AddMessage(AccountTags.AccountId, new StringElement(AccountId));
            AddMessage(AccountTags.SessionId, new StringElement(SessionId));
        }

        private FindAvailableVisitorAccountRequest(Message message):base(message)
        {
            AccountId = GetElement<StringElement>(AccountTags.AccountId).Value;
            SessionId = GetElement<StringElement>(AccountTags.SessionId).Value;
        }

        public static FindAvailableVisitorAccountRequest Convert(Message message)
        {
            if (message.Tag == AccountTags.FindAvailableVisitorAccountRequest)
            {
                return new FindAvailableVisitorAccountRequest(message);
            }

            return null;
        }
    }
}
