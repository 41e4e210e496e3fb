/*
 * Returns a registration status to the client as an integer element, and decodes that status from
 * a NewRegistInfoResult message.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
	class NewRegistInfoResult : DictionaryMessage
	{
        public RegistStatus RegistStatus { get; }

        public NewRegistInfoResult(RegistStatus status)
			: base(LoginTags.NewRegistInfoResult)
		{
            this.RegistStatus = status;

            AddMessage(LoginTags.RegistStatus, new IntegerElement((int)this.RegistStatus));
		}

        /// <summary>
        /// Public and unchecked: it reads the RegistStatus element without testing the tag, which
        /// Convert does first.
        /// </summary>
        public NewRegistInfoResult(Message message)
			: base(message)
		{
            this.RegistStatus = (RegistStatus)GetElement<IntegerElement>(LoginTags.RegistStatus).Value;
		}

		public new static NewRegistInfoResult Convert(Message message)
		{
			if (message.Tag != LoginTags.NewRegistInfoResult)
			{
				return null;
			}

            return new NewRegistInfoResult(message);
		}
	}
}
