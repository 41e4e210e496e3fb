/*
 * Carries a request to attach a remark name that one user gives another, as three string elements.
 * The value constructor stores each argument and adds it under its AccountTags key. The Message
 * constructor reads the same three keys back, and Convert chooses between decoding and null by the
 * message tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class AddRemarkInfoRequest : ClientRequestMessage
    {
        public string SourceUserId { get; }

        public string TargetUserId { get; }

        public string RemarkName { get; }

        public AddRemarkInfoRequest(string sourceUserId,string targetUserId,string remarkName) : base (AccountTags.AddRemarkInfoRequest )
        {
            SourceUserId = sourceUserId;
            TargetUserId = targetUserId;
            RemarkName = remarkName;

            AddMessage(AccountTags.SourceUserId, new StringElement(SourceUserId));
            AddMessage(AccountTags.TargetUserId, new StringElement(TargetUserId));
            AddMessage(AccountTags.RemarkName, new StringElement(RemarkName));
        }

        public AddRemarkInfoRequest(Message message) : base(message)
        {
            SourceUserId = GetElement<StringElement>(AccountTags.SourceUserId).Value;
            TargetUserId = GetElement<StringElement>(AccountTags.TargetUserId).Value;
            RemarkName = GetElement<StringElement>(AccountTags.RemarkName).Value;
        }

        public static AddRemarkInfoRequest Convert(Message message)
        {
            // Any other tag gives null, so a caller can try several Convert methods on one
            // received message until one returns an instance.
            if (message.Tag != AccountTags.AddRemarkInfoRequest)
                return null;

            return new AddRemarkInfoRequest(message);
        }
    }
}
