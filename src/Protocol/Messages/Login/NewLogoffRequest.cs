/*
 * Identifies a log-off by account id instead of name and password, along with source and type, and
 * converts a received NewLogoff message back into those fields.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
	class NewLogoffRequest : ClientRequestMessage
	{
        public string AccountId { get; }
		public LoginSource Source { get; }
		public LoginType Type { get; }

        public NewLogoffRequest(string accountId, LoginSource source, LoginType type)
			: base(LoginTags.NewLogoff)
		{
            AccountId = accountId;
			Source = source;
			Type = type;

            AddMessage(LoginTags.AccountId, new StringElement(AccountId));
			AddMessage(LoginTags.LoginSource, new IntegerElement((int)Source));
			AddMessage(LoginTags.LoginType, new IntegerElement((int)Type));
		}

        /// <summary>
        /// Unlike Convert, this public constructor does not check the tag, so callers using it
        /// directly must already know the message is a NewLogoff.
        /// </summary>
        public NewLogoffRequest(Message message)
			: base(message)
		{
            AccountId = GetElement<StringElement>(LoginTags.AccountId).Value;
			Source = (LoginSource)GetElement<IntegerElement>(LoginTags.LoginSource).Value;
			Type = (LoginType)GetElement<IntegerElement>(LoginTags.LoginType).Value;
		}

		public new static NewLogoffRequest Convert(Message message)
		{
			if (message.Tag != LoginTags.NewLogoff)
			{
				return null;
			}

			return new NewLogoffRequest(message);
		}
	}
}
