/*
 * Describes a log-off request carrying the same credentials, source and type as a login request.
 * Its building constructor is protected, so outside code gets an instance only by decoding a
 * Logoff-tagged message through Convert or by deriving from it.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
	class LogoffRequest : ClientRequestMessage
	{
		public string Name { get; }
		public string Password { get; }
		public LoginSource Source { get; }
		public LoginType Type { get; }

		/// <summary>
		/// Writes four elements; the private decoding constructor reads exactly these four tags, so
		/// adding a field means changing both.
		/// </summary>
		protected LogoffRequest(string name, string password, LoginSource source, LoginType type)
			: base(LoginTags.Logoff)
		{
			Name = name;
			Password = password;
			Source = source;
			Type = type;

			var nameElement = new StringElement(Name);
			var passwordElement = new StringElement(Password);
			var sourceElement = new IntegerElement((int)Source);
			var typeElement = new IntegerElement((int)Type);

			AddMessage(LoginTags.UserName, nameElement);
			AddMessage(LoginTags.UserPassword, passwordElement);
			AddMessage(LoginTags.LoginSource, sourceElement);
			AddMessage(LoginTags.LoginType, typeElement);
		}

		private LogoffRequest(Message message)
			: base(message)
		{
			Name = GetElement<StringElement>(LoginTags.UserName).Value;
			Password = GetElement<StringElement>(LoginTags.UserPassword).Value;
			Source = (LoginSource)GetElement<IntegerElement>(LoginTags.LoginSource).Value;
			Type = (LoginType)GetElement<IntegerElement>(LoginTags.LoginType).Value;
		}

		/// <summary>
		/// Yields null for any tag other than Logoff.
		/// </summary>
		public new static LogoffRequest Convert(Message message)
		{
			if (message.Tag != LoginTags.Logoff)
			{
				return null;
			}

			return new LogoffRequest(message);
		}
	}
}
