/*
 * Reports the outcome of a login as a status plus account id and session id; all three are written
 * on build and all three are read on decode.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
    public class LoginResult : DictionaryMessage
	{
		public LoginStatus Status { get; }
        public string AccountId { get; }
        public string AccountSessionId { get; }

        public LoginResult(LoginStatus status, string accountId, string accountSessionId)
			: base(LoginTags.LoginResult)
		{
			Status = status;
            AccountSessionId = accountSessionId;
            AccountId = accountId;

			// The status goes over the wire as an int, so the sending and receiving sides must
			// share LoginStatus numbering.
			var statusElement = new IntegerElement((int)Status);
            var accountIdElement = new StringElement(accountId);
            var sessionIdElement = new StringElement(accountSessionId);

			AddMessage(LoginTags.LoginStatus, statusElement);
            AddMessage(LoginTags.AccountId, accountIdElement);
            AddMessage(LoginTags.AccountSessionId, sessionIdElement);
		}

		/// <summary>
		/// Protected, so a derived result can decode through it; fields are looked up by tag, not
		/// by position, so the read order here need not match the write order.
		/// </summary>
		protected LoginResult(Message message)
			: base(message)
		{
            AccountId = GetElement<StringElement>(LoginTags.AccountId).Value;
			Status = (LoginStatus)GetElement<IntegerElement>(LoginTags.LoginStatus).Value;
            AccountSessionId = GetElement<StringElement>(LoginTags.AccountSessionId).Value;
        }

		public new static LoginResult Convert(Message message)
		{
			if (message.Tag != LoginTags.LoginResult)
			{
				return null;
			}

			return new LoginResult(message);
		}
	}
}
