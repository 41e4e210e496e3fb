/*
 * Wraps login-account details in a tagged dictionary message and lets a request message carry one.
 * ClientAccountMessage is built in one of two ways: from four values, which it stores and also
 * adds as tagged string and integer elements, or from a received Message, whose elements it reads
 * back into the same properties. Convert takes the second path only when the tag matches. When
 * ClientRequestMessage is read from a Message, it looks for a nested account message under the
 * same tag and exposes it as AccountData.
 */
using System;
using System.Text;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Infrastructures;

namespace Alsaren.miviVel.Protocol.Messages
{
    public class ClientAccountMessage : DictionaryMessage
    {
        public String AccountId { get; }
        public String AccountName { get; }
        public String SessionId { get; }
        public LoginSource Source { get; }

        public ClientAccountMessage(String accountId,
            String accountName,
            String sessionId,
            LoginSource source) : base(CommonTags.ClientAccountMessage)
        {
            AccountId = accountId;
            AccountName = accountName;
            SessionId = sessionId;
            Source = source;

            AddMessage(CommonTags.AccountId, new StringElement(AccountId));
            AddMessage(CommonTags.AccountName, new StringElement(accountName));
            AddMessage(CommonTags.SessionId, new StringElement(SessionId));
            // LoginSource is sent as its Int32 value and cast back to the enum in the private
            // constructor, so the numbering of LoginSource members must match on both ends.
            AddMessage(CommonTags.LoginSource, new IntegerElement((Int32)Source));
        }

        private ClientAccountMessage(Message message) : base(message)
        {
            // Each GetElement call expects the tag written by the public constructor, so the two
            // constructors must use the same four CommonTags.
            AccountId = (GetElement<StringElement>(CommonTags.AccountId)).Value;
            AccountName = (GetElement<StringElement>(CommonTags.AccountName)).Value;
            SessionId = (GetElement<StringElement>(CommonTags.SessionId)).Value;
            Source = (LoginSource)(GetElement<IntegerElement>(CommonTags.LoginSource)).Value;
        }

        public static ClientAccountMessage Convert(Message message)
        {
            // If the tag does not match, Convert returns null rather than throwing, so callers
            // must check the result before using it.
            if (message.Tag == CommonTags.ClientAccountMessage)
                return new ClientAccountMessage(message);
            return null;
        }


        public String GetFormatString()
        {
            var sb = new StringBuilder();
            sb.Append($"AccountId:{AccountId},AccountName:{AccountName},");
            sb.Append($"SessionId:{SessionId},Source:{Source}");
            return sb.ToString();
        }
    }

    public class ClientRequestMessage : DictionaryMessage
    {
        public ClientAccountMessage AccountData { get; }

        public ClientRequestMessage(MessageTag tag) : base(tag)
        {
        }

        public ClientRequestMessage(Message message) : base(message)
        {
            // AccountData stays null when the nested tag is absent or when Convert rejects the
            // nested message. The MessageTag constructor never sets it.
            if (HasTag(CommonTags.ClientAccountMessage))
                AccountData = ClientAccountMessage.Convert(GetMessage(CommonTags.ClientAccountMessage));
        }
    }
}
