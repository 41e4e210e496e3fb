/*
 * Encodes a scan-based login that carries the unique code being confirmed, the account that
 * confirms it, its login source and extra text, and decodes those four values from a
 * ScanLoginRequest message.
 */
using System;
using Alsaren.miviVel.Protocol.Infrastructures;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Login
{
	class ScanLoginRequest : ClientRequestMessage
	{
        public string UniqueCode { get; }
        public string AccountId { get; }
        public LoginSource LoginSource { get; }
        public string AdditionalInformation { get; }

        /// <summary>
        /// All four values are written unconditionally, since the decoding constructor reads each
        /// one without checking for its tag.
        /// </summary>
        public ScanLoginRequest(string uniqueCode, string accountId, LoginSource loginSource, string additionalInformation)
			: base(LoginTags.ScanLoginRequest)
		{
            UniqueCode = uniqueCode;
            AccountId = accountId;
            LoginSource = loginSource;
            AdditionalInformation = additionalInformation;

            var uniqueCodeElement = new StringElement(UniqueCode);
            AddMessage(LoginTags.UniqueCode, uniqueCodeElement);
            var accountIdElement = new StringElement(AccountId);
            AddMessage(LoginTags.AccountId, accountIdElement);
            // The source is sent as its integer enum value and cast back on decode.
            var loginSourceId = new IntegerElement((int)LoginSource);
            AddMessage(LoginTags.LoginSource, loginSourceId);
            var additionalInformationElement = new StringElement(AdditionalInformation);
            AddMessage(LoginTags.AdditionalInformation, additionalInformationElement);
        }

		private ScanLoginRequest(Message message)
			: base(message)
		{
            UniqueCode = GetElement<StringElement>(LoginTags.UniqueCode).Value;
            AccountId = GetElement<StringElement>(LoginTags.AccountId).Value;
            LoginSource = (LoginSource)GetElement<IntegerElement>(LoginTags.LoginSource).Value;
            AdditionalInformation = GetElement<StringElement>(LoginTags.AdditionalInformation).Value;
        }

		/// <summary>
		/// Returns null for any other tag; a matching tag is the only check before the fields are
		/// read.
		/// </summary>
		public new static ScanLoginRequest Convert(Message message)
		{
			if (message.Tag != LoginTags.ScanLoginRequest)
			{
				return null;
			}

			return new ScanLoginRequest(message);
		}
	}
}
