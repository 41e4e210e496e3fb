/*
 * Encodes an account check as a client request holding user name, password and login type, and
 * decodes it back from a received message with the same tags.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
	class AuthenticateAccountRequest : ClientRequestMessage
	{
		public string Name { get; }
		public string Password { get; }
		public LoginType Type { get; }

		public AuthenticateAccountRequest(string name, string password, LoginType type)
			: base(LoginTags.AuthenticateAccount)
		{
			Name = name;
			Password = password;
			Type = type;

			var nameElement = new StringElement(Name);
			var passwordElement = new StringElement(Password);
			// The enum travels as its integer value and decoding casts it back, so renumbering
			// LoginType changes what both sides read.
			var typeElement = new IntegerElement((int)Type);

			AddMessage(LoginTags.UserName, nameElement);
			AddMessage(LoginTags.UserPassword, passwordElement);
			AddMessage(LoginTags.LoginType, typeElement);
		}

		private AuthenticateAccountRequest(Message message)
			: base(message)
		{
			Name = GetElement<StringElement>(LoginTags.UserName).Value;
			Password = GetElement<StringElement>(LoginTags.UserPassword).Value;
			Type = (LoginType)GetElement<IntegerElement>(LoginTags.LoginType).Value;
		}

		/// <summary>
		/// Hides the base Convert and returns null for any other tag instead of throwing.
		/// </summary>
		public new static AuthenticateAccountRequest Convert(Message message)
		{
			if (message.Tag != LoginTags.AuthenticateAccount)
			{
				return null;
			}

			return new AuthenticateAccountRequest(message);
		}
	}
}
