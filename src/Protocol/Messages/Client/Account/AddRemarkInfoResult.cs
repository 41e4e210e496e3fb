/*
 * Reply to the add-remark request, carrying one string id under the RemarkId key. The value
 * constructor writes that element, the Message constructor reads it back, and Convert returns null
 * for any other tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class AddRemarkInfoResult : DictionaryMessage
    {
        public string Id { get; }

        public AddRemarkInfoResult(string id) : base(AccountTags.AddRemarkInfoResult )
        {
            Id = id;
            AddMessage(AccountTags.RemarkId, new StringElement(Id));
        }

        public AddRemarkInfoResult(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AccountTags.RemarkId).Value;
        }

        public static AddRemarkInfoResult Convert(Message message)
        {
            if (message.Tag != AccountTags.AddRemarkInfoResult)
                return null;

            return new AddRemarkInfoResult(message);
        }
    }
}
