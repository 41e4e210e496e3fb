/*
 * Tells a client that the remark name a source user set for a target user has changed. It holds
 * the same three string fields as AddRemarkInfoRequest under the same AccountTags keys. It travels
 * as a DictionaryMessage under the ChangeFriendRemarkNotification tag instead of as a client
 * request.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class ChangeFriendRemarkNotification : DictionaryMessage
    {
        public string SourceUserId { get;  }

        public string TargetUserId { get;}

        public string RemarkName { get;}

        public ChangeFriendRemarkNotification(string sourceUserId, string targetUserId, string remarkName) : base (AccountTags.ChangeFriendRemarkNotification )
        {
            SourceUserId = sourceUserId;
            AddMessage(AccountTags.SourceUserId, new StringElement(SourceUserId));
            TargetUserId = targetUserId;
            AddMessage(AccountTags.TargetUserId, new StringElement(TargetUserId));
            RemarkName = remarkName;
            AddMessage(AccountTags.RemarkName, new StringElement(RemarkName));
        }

        private ChangeFriendRemarkNotification(Message message) : base(message)
        {
            SourceUserId = GetElement<StringElement>(AccountTags.SourceUserId).Value;
            TargetUserId = GetElement<StringElement>(AccountTags.TargetUserId).Value;
            RemarkName = GetElement<StringElement>(AccountTags.RemarkName).Value;
        }

        public static ChangeFriendRemarkNotification Convert(Message message)
        {
            // Only the tag separates this from an add-remark request with identical fields, so
            // checking it here keeps one from being decoded as the other.
            if (message.Tag != AccountTags.ChangeFriendRemarkNotification)
                return null;

            return new ChangeFriendRemarkNotification(message);
        }
    }
}
