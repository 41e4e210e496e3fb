/*
 * Asks for a verify code for password recovery, carrying the account info, its category and the
 * client's language. It derives from ClientRequestMessage. The public constructor stores the three
 * values as elements, and the private one reads them back; only Convert reaches it, after a tag
 * check.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
    class SendRecoverPasswordVerifyCodeRequest : ClientRequestMessage
    {
        public RegistInfoCategory RegistInfoCategory { get; }

        public string AccountInfo { get; }

        public string ClientLanguage { get; }

        public SendRecoverPasswordVerifyCodeRequest(string accountInfo, RegistInfoCategory registInfoCategory, string clientLanguage)
            : base(RegisterAccountTags.SendRecoverPasswordVerifyCodeRequest)
        {
            AccountInfo = accountInfo;
            AddMessage(RegisterAccountTags.AccountInfo, new StringElement(AccountInfo));
            RegistInfoCategory = registInfoCategory;
            // The category is written as its integer value and cast back on the receiving side.
            AddMessage(RegisterAccountTags.RegistInfoCategory, new IntegerElement((int)RegistInfoCategory));
            ClientLanguage = clientLanguage;
            AddMessage(RegisterAccountTags.ClientLanguage, new StringElement(ClientLanguage));
        }

        private SendRecoverPasswordVerifyCodeRequest(Message message) : base(message)
        {
            // Each field is looked up by its tag, matching the keys the public constructor wrote.
            AccountInfo = GetElement<StringElement>(RegisterAccountTags.AccountInfo).Value;
            RegistInfoCategory = (RegistInfoCategory)(GetElement<IntegerElement>(RegisterAccountTags.RegistInfoCategory).Value);
            ClientLanguage = GetElement<StringElement>(RegisterAccountTags.ClientLanguage).Value;
        }

        public static SendRecoverPasswordVerifyCodeRequest Convert(Message message)
        {
            if (message.Tag == RegisterAccountTags.SendRecoverPasswordVerifyCodeRequest)
                return new SendRecoverPasswordVerifyCodeRequest(message);

            return null;
        }

    }

}
