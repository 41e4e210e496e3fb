/*
 * Wraps a registration record as a nested RegistInfoMessage rather than as flat elements; building
 * fills the record and decoding unpacks it from the RegistInfo child.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
	class NewRegistInfoRequest : DictionaryMessage
	{
        public RegistInfoMessage ApplyInfo { get; }	

        public NewRegistInfoRequest(string id, string name, string password,
                                    string firstName, string lastName,
                                    string phone, string certificationId)
            : base(LoginTags.NewRegistInfo)
		{
            // Email is sent empty and the creation time is the current UTC time when this request
            // is built, not a value from the caller.
            ApplyInfo = new RegistInfoMessage(id, name, password, lastName, firstName, phone,string.Empty, DateTime.UtcNow, certificationId);

            AddMessage(ApplyInfo);
		}

        private NewRegistInfoRequest(Message message)
			: base(message)
		{
            ApplyInfo = RegistInfoMessage.Convert(GetMessage(LoginTags.RegistInfo));
		}

		public new static NewRegistInfoRequest Convert(Message message)
		{
			if (message.Tag != LoginTags.NewRegistInfo)
			{
				return null;
			}

            return new NewRegistInfoRequest(message);
		}
	}
}
