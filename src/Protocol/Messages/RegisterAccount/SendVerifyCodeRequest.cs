/*
 * Requests a verify code for a registration, carrying the registration info, its category and the
 * client's language as a tagged dictionary message. It has the same layout as the recovery variant
 * but is keyed by RegistInfo and based on DictionaryMessage. The private constructor restores the
 * values when Convert sees the SendVerifyCodeRequest tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
    public class SendVerifyCodeRequest : DictionaryMessage
    {
        public RegistInfoCategory RegistInfoCategory { get; }

        public string RegistInfo { get; }

        public string ClientLanguage { get; }

        public SendVerifyCodeRequest(string registInfo, RegistInfoCategory registInfoCategory, string clientLanguage)
            : base(RegisterAccountTags.SendVerifyCodeRequest)
        {
            RegistInfo = registInfo;
            AddMessage(RegisterAccountTags.RegistInfo, new StringElement(registInfo));
            RegistInfoCategory = registInfoCategory;
            // The enum is sent as an int, so both ends must use the same numbering of
            // RegistInfoCategory.
            AddMessage(RegisterAccountTags.RegistInfoCategory, new IntegerElement((int)registInfoCategory));
            ClientLanguage = clientLanguage;
            AddMessage(RegisterAccountTags.ClientLanguage, new StringElement(clientLanguage));
        }

        private SendVerifyCodeRequest(Message message) : base(message)
        {
            RegistInfo = GetElement<StringElement>(RegisterAccountTags.RegistInfo).Value;
            RegistInfoCategory = (RegistInfoCategory)(GetElement<IntegerElement>(RegisterAccountTags.RegistInfoCategory).Value);
            ClientLanguage = GetElement<StringElement>(RegisterAccountTags.ClientLanguage).Value;
        }

        public static SendVerifyCodeRequest Convert(Message message)
        {
            // Returns null when the tag differs, so callers must check before use.
            if (message.Tag != RegisterAccountTags.SendVerifyCodeRequest)
                return null;

            return new SendVerifyCodeRequest(message);
        }

    }

}
