/*
 * Reports that an application, named by its id, is not available, using a single string element.
 * Convert returns an instance only for the matching tag and null otherwise.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.AddressBook
{
    internal class ApplyNotAvailableNotification : DictionaryMessage
    {
        public string ApplyId { get; }

        public ApplyNotAvailableNotification(string applyId)
            : base(AddressBookTags.ApplyNotAvailableNotification)
        {
            ApplyId = applyId;
            AddMessage(AddressBookTags.ApplyId, new StringElement(applyId));
        }

        /// <summary>
        /// Reads back the one id the public constructor writes.
        /// </summary>
        private ApplyNotAvailableNotification(Message message)
            : base(message)
        {
            ApplyId = GetElement<StringElement>(AddressBookTags.ApplyId).Value;
        }

        public static ApplyNotAvailableNotification Convert(Message message)
        {
            return message.Tag == AddressBookTags.ApplyNotAvailableNotification
                ? new ApplyNotAvailableNotification(message)
                : null;
        }
    }
}
