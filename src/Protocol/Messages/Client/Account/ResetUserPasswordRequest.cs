/*
 * Asks to reset a user's password, sending an account identifier string under AccountInfo and the
 * new password under Password. A received message is decoded only through the static Convret. It
 * calls the private constructor when the tag is ResetUserPasswordRequest and returns null
 * otherwise.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class ResetUserPasswordRequest : ClientRequestMessage
    {
        public string AccountInfo { get; }

        public string Password { get; }

        public ResetUserPasswordRequest(string userInfo,string password) : base (AccountTags.ResetUserPasswordRequest)
        {
            AccountInfo = userInfo;
            AddMessage(AccountTags.AccountInfo, new StringElement(AccountInfo));
            Password = password;
            AddMessage(AccountTags.Password, new StringElement(Password));
        }

        private ResetUserPasswordRequest(Message message) : base(message)
        {
            AccountInfo = GetElement<StringElement>(AccountTags.AccountInfo).Value;
            Password = GetElement<StringElement>(AccountTags.Password).Value;
        }

        public static ResetUserPasswordRequest Convret(Message message)
        {
            if (message.Tag == AccountTags.ResetUserPasswordRequest)
            {
                return new ResetUserPasswordRequest(message);
            }
            return null;
        }
    }
}
