/*
 * Builds a login request from credentials, source, type and a force flag, with an optional client
 * id, and reads the same fields back from a received message. The second constructor runs the
 * first and then appends the client id, so that element is the only optional one, and decoding
 * checks for it before reading it.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
	public class LoginRequest : ClientRequestMessage
	{
		public string Name { get; }
		public string Password { get; }
		public LoginSource Source { get; }
		public LoginType Type { get; }
        public bool Force { get; }
        /// <summary>
        /// Stays null when built by the first constructor or decoded from a message without a
        /// ClientId element.
        /// </summary>
        public string ClientId { get; }

        public LoginRequest(string name, string password, LoginSource source, LoginType type, bool force = false)
			: base(LoginTags.Login)
		{
			Name = name;
			Password = password;
			Source = source;
			Type = type;
            Force = force;

			var nameElement = new StringElement(Name);
			var passwordElement = new StringElement(Password);
			var sourceElement = new IntegerElement((int)Source);
			var typeElement = new IntegerElement((int)Type);
            // The force flag is written even when false, because decoding reads it without
            // checking for its tag.
            var forceElement = new BoolElement(Force);

			AddMessage(LoginTags.UserName, nameElement);
			AddMessage(LoginTags.UserPassword, passwordElement);
			AddMessage(LoginTags.LoginSource, sourceElement);
			AddMessage(LoginTags.LoginType, typeElement);
            AddMessage(LoginTags.ForceLogin, forceElement);
		}

        public LoginRequest(string name, string password, LoginSource source, LoginType type, string clientId, bool force = false)
            : this(name, password, source, type, force)
        {
            ClientId = clientId;
            AddMessage(LoginTags.ClientId, new StringElement(ClientId));
        }

		private LoginRequest(Message message)
			: base(message)
		{
			Name = GetElement<StringElement>(LoginTags.UserName).Value;
			Password = GetElement<StringElement>(LoginTags.UserPassword).Value;
			Source = (LoginSource)GetElement<IntegerElement>(LoginTags.LoginSource).Value;
			Type = (LoginType)GetElement<IntegerElement>(LoginTags.LoginType).Value;
            Force = GetElement<BoolElement>(LoginTags.ForceLogin).Value;

            // ClientId is the one element read conditionally, matching the constructor overload
            // that adds it.
            if (HasTag(LoginTags.ClientId))
            {
                ClientId = GetElement<StringElement>(LoginTags.ClientId).Value;
            }
        }

		public new static LoginRequest Convert(Message message)
		{
			if (message.Tag != LoginTags.Login)
			{
				return null;
			}

			return new LoginRequest(message);
		}
	}
}
