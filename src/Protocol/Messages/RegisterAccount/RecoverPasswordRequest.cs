/*
 * Carries a password recovery request: account info, verify code, password and the category of the
 * account info. Unlike most messages here it derives from ClientRequestMessage. The public
 * constructor writes each value as an element, and the private one reads them back; Convert
 * reaches the private one only when the tag matches.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
    class RecoverPasswordRequest : ClientRequestMessage
    {
        public string AccountInfo { get; }

        public string VerifyCode { get; }

        public string Password { get; }

        public RegistInfoCategory RegistInfoCategory { get; }

        public RecoverPasswordRequest(string registInfo, string verifyCode, string password, RegistInfoCategory registInfoCategory)
            : base(RegisterAccountTags.RecoverPasswordRequest)
        {
            // The registInfo argument is kept as AccountInfo and written under the AccountInfo
            // tag, which is the key the reading constructor looks up.
            AccountInfo = registInfo;
            AddMessage(RegisterAccountTags.AccountInfo, new StringElement(AccountInfo));
            VerifyCode = verifyCode;
            AddMessage(RegisterAccountTags.VerifyCode, new StringElement(VerifyCode));
            Password = password;
            AddMessage(RegisterAccountTags.Password, new StringElement(Password));
            RegistInfoCategory = registInfoCategory;
            AddMessage(RegisterAccountTags.RegistInfoCategory, new IntegerElement((int)RegistInfoCategory));
        }

        private RecoverPasswordRequest(Message message) : base(message)
        {
            AccountInfo = GetElement<StringElement>(RegisterAccountTags.AccountInfo).Value;
            VerifyCode = GetElement<StringElement>(RegisterAccountTags.VerifyCode).Value;
            Password = GetElement<StringElement>(RegisterAccountTags.Password).Value;
            // The category travels as an integer and is cast back without a range check.
            RegistInfoCategory = (RegistInfoCategory)(GetElement<IntegerElement>(RegisterAccountTags.RegistInfoCategory).Value);
        }

        public static RecoverPasswordRequest Convert(Message message)
        {
            if (message.Tag == RegisterAccountTags.RecoverPasswordRequest)
                return new RecoverPasswordRequest(message);

            return null;
        }


    }
}
