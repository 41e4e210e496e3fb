/*
 * Request for visitor information for one admin. It derives directly from DictionaryMessage rather
 * than ClientRequestMessage, so it does not go through that base class. It carries only the admin
 * id under AdminId, and Convert checks the tag before rebuilding it.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllVisitorInfoRequest : DictionaryMessage
    {
        public string AdminId { get; }

        public FindAllVisitorInfoRequest(string adminId)
            : base(AdminTags.FindAllVisitorInfoRequest)
        {
            AdminId = adminId;
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
        }

        private FindAllVisitorInfoRequest(Message message)
            : base(message)
        {
            // Reads back the id under the same AdminId tag that the public constructor wrote.
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
        }

        public static FindAllVisitorInfoRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindAllVisitorInfoRequest ? null : new FindAllVisitorInfoRequest(message);
        }
    }
}
