/*
 * Builds a friend application request from a freshly generated id, an application type stored as
 * an integer, sender and target ids, and a text. Convert matches the ApplyAddress tag and rebuilds
 * all five fields from the elements.
 */
using System;
using Alsaren.IUS.Common.Transfer;
using Alsaren.IUS.Common.Utilities;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ApplyFriendRequest : ClientRequestMessage
    {
        public string Id { get; }
        public ApplyType Type { get; }
        public string SenderId { get; }
        public string TargetId { get; }
        public string Message { get; }

        public ApplyFriendRequest(ApplyType type, string senderId, string targetId, string message)
            : base(AddressBookTags.ApplyAddress)
        {
            // A new id is generated for every request built here, so two requests with identical
            // arguments still differ; the private constructor instead keeps the id found in the
            // message.
            Id = IdHelper.Generate<string>();
            Type = type;
            SenderId = senderId;
            TargetId = targetId;
            // A null text becomes an empty string, and the element below is built from this
            // property rather than the argument, so this constructor never writes a null text.
            Message = message ?? string.Empty;

            AddMessage(AddressBookTags.ApplyId, new StringElement(Id));
            AddMessage(AddressBookTags.ApplyType, new IntegerElement((int)type));
            AddMessage(AddressBookTags.ApplySenderId, new StringElement(senderId));
            AddMessage(AddressBookTags.ApplyTargetId, new StringElement(targetId));
            AddMessage(AddressBookTags.ApplyMessage, new StringElement(Message));
        }

        private ApplyFriendRequest(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(AddressBookTags.ApplyId).Value;
            // Casting the stored integer back gives the ApplyType with that number, whether or not
            // the enum names such a value.
            Type = (ApplyType)GetElement<IntegerElement>(AddressBookTags.ApplyType).Value;
            SenderId = GetElement<StringElement>(AddressBookTags.ApplySenderId).Value;
            TargetId = GetElement<StringElement>(AddressBookTags.ApplyTargetId).Value;
            Message = GetElement<StringElement>(AddressBookTags.ApplyMessage).Value;
        }

        public static ApplyFriendRequest Convert(Message message)
        {
            return message.Tag == AddressBookTags.ApplyAddress
                ? new ApplyFriendRequest(message)
                : null;
        }
    }
}
