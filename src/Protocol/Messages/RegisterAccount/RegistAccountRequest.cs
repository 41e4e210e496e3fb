/*
 * Carries an account registration: registration info, verify code, account name, password and info
 * category. The public constructor records each value both as a property and as an element under
 * its tag. The private constructor reads the same five tags back, and Convert calls it only for
 * messages tagged RegisterAccountRequest.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
    class RegistAccountRequest : DictionaryMessage
    {
        /// <summary>
        /// Each value must be stored here under the same tag the reading constructor looks up, so a
        /// field added to one constructor needs a matching line in the other.
        /// </summary>
        public RegistAccountRequest(string registInfo, string verifyCode, string accountName, string password, RegistInfoCategory registInfoCategory)
            : base(RegisterAccountTags.RegisterAccountRequest)
        {
            RegistInfo = registInfo;
            AddMessage(RegisterAccountTags.RegistInfo, new StringElement(registInfo));
            VerifyCode = verifyCode;
            AddMessage(RegisterAccountTags.VerifyCode, new StringElement(verifyCode));
            Password = password;
            AddMessage(RegisterAccountTags.Password, new StringElement(password));
            AccountName = accountName;
            AddMessage(RegisterAccountTags.AccountName, new StringElement(accountName));
            RegistInfoCategory = registInfoCategory;
            AddMessage(RegisterAccountTags.RegistInfoCategory, new IntegerElement((int)registInfoCategory));
        }
        
        private RegistAccountRequest(Message message) : base(message)
        {
            RegistInfo = GetElement<StringElement>(RegisterAccountTags.RegistInfo).Value;
            VerifyCode = GetElement<StringElement>(RegisterAccountTags.VerifyCode).Value;
            AccountName = GetElement<StringElement>(RegisterAccountTags.AccountName).Value;
            Password = GetElement<StringElement>(RegisterAccountTags.Password).Value;
            RegistInfoCategory = (RegistInfoCategory)(GetElement<IntegerElement>(RegisterAccountTags.RegistInfoCategory).Value);
        }

        public string RegistInfo { get; }
        public string VerifyCode { get; }
        public string AccountName { get; }
        public string Password { get; }
        public RegistInfoCategory RegistInfoCategory { get; }

        public static RegistAccountRequest Convert(Message message)
        {
            // Guards on the tag: a message of any other kind returns null and is never parsed.
            if (message.Tag != RegisterAccountTags.RegisterAccountRequest)
                return null;

            return new RegistAccountRequest(message);
        }
    }

}
