/*
 * Answers a friend application with the application id plus a result status and the application
 * type, both enums sent as integers. The public constructor writes three elements under the
 * ApplyAddressResult tag, and Convert checks that tag before the private constructor reads them
 * back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ApplyFriendResult : ClientRequestMessage
    {
        public string ApplyId { get; }
        public ApplyResultStatus Status { get; }
        public ApplyType ApplyType { get; }

        public ApplyFriendResult(string applyId, ApplyResultStatus status, ApplyType applyType)
            : base(AddressBookTags.ApplyAddressResult)
        {
            Status = status;
            ApplyId = applyId;
            ApplyType = applyType;

            AddMessage(AddressBookTags.ApplyId, new StringElement(applyId));
            // Both enums travel as their int values, so renumbering either enum changes what an
            // already built message decodes to.
            AddMessage(AddressBookTags.ApplyResultStatus, new IntegerElement((int)status));
            AddMessage(AddressBookTags.ApplyType, new IntegerElement((int)applyType));
        }

        private ApplyFriendResult(Message message)
            : base(message)
        {
            ApplyId = GetElement<StringElement>(AddressBookTags.ApplyId).Value;
            Status = (ApplyResultStatus)GetElement<IntegerElement>(AddressBookTags.ApplyResultStatus).Value;
            ApplyType = (ApplyType)GetElement<IntegerElement>(AddressBookTags.ApplyType).Value;
        }

        public static ApplyFriendResult Convert(Message message)
        {
            return message.Tag == AddressBookTags.ApplyAddressResult
                ? new ApplyFriendResult(message)
                : null;
        }
    }
}
