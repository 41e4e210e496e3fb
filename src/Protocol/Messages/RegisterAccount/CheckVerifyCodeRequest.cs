/*
 * Carries a verify code check as a tagged dictionary message: account name, code, registration
 * info and its category. The public constructor writes the values as elements. The private
 * constructor reads them back, and only Convert reaches it, after checking the tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.RegisterAccount
{
    public class CheckVerifyCodeRequest : DictionaryMessage
    {
        public CheckVerifyCodeRequest(string userName, string verifyCode, string registInfo, RegistInfoCategory registInfoCategory) 
            : base(RegisterAccountTags.CheckVerifyCodeRequest)
        {
            UserName = userName;
            // The user name is stored under the AccountName tag, not a UserName tag, and the
            // reading constructor looks up that same key.
            AddMessage(RegisterAccountTags.AccountName, new StringElement(UserName));
            VerifyCode = verifyCode;
            AddMessage(RegisterAccountTags.VerifyCode, new StringElement(verifyCode));
            RegistInfo = registInfo;
            AddMessage(RegisterAccountTags.RegistInfo, new StringElement(registInfo));
            RegistInfoCategory = registInfoCategory;
            AddMessage(RegisterAccountTags.RegistInfoCategory, new IntegerElement((int)registInfoCategory));
        }

        private CheckVerifyCodeRequest(Message message) : base(message)
        {
            UserName = GetElement<StringElement>(RegisterAccountTags.AccountName).Value;
            VerifyCode = GetElement<StringElement>(RegisterAccountTags.VerifyCode).Value;
            RegistInfo = GetElement<StringElement>(RegisterAccountTags.RegistInfo).Value;
            // The integer is cast straight to the enum, and C# does not check the range, so an
            // unknown number such as 99 yields an undefined RegistInfoCategory value rather than
            // an error.
            RegistInfoCategory = (RegistInfoCategory)(GetElement<IntegerElement>(RegisterAccountTags.RegistInfoCategory).Value);
        }

        public string VerifyCode { get; }

        public RegistInfoCategory RegistInfoCategory { get; }

        public string RegistInfo { get; }

        public string UserName { get; }


        public static CheckVerifyCodeRequest Convert(Message message)
        {
            if (message.Tag != RegisterAccountTags.CheckVerifyCodeRequest)
                return null;

            return new CheckVerifyCodeRequest(message);
        }
    }
}
