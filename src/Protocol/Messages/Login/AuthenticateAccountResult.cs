/*
 * Wraps an authentication status as an integer element under a login-protocol tag, and rebuilds
 * the status from a received message.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
	class AuthenticateAccountResult : DictionaryMessage
	{
		public AuthenticateStatus Status { get; }

		public AuthenticateAccountResult(AuthenticateStatus status)
			: base(LoginTags.AuthenticateAccountResult)
		{
			Status = status;

			var statusElement = new IntegerElement((int)Status);

			// The constructor and the decoding path must use the same tag, here LogoffStatus, or
			// decoding will not find the status.
			AddMessage(LoginTags.LogoffStatus, statusElement);
		}

		protected AuthenticateAccountResult(Message message)
			: base(message)
		{
			Status = (AuthenticateStatus)GetElement<IntegerElement>(LoginTags.LogoffStatus).Value;
		}

		public new static AuthenticateAccountResult Convert(Message message)
		{
			if (message.Tag != LoginTags.AuthenticateAccountResult)
			{
				return null;
			}

			return new AuthenticateAccountResult(message);
		}
	}
}
