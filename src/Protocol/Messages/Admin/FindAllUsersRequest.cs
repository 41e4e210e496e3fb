/*
 * Request for the users visible to one admin. It carries the admin id as a string under AdminId.
 * The private message constructor is reachable only through Convert, which checks for the
 * FindAllUsersRequest tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllUsersRequest : ClientRequestMessage
    {
        public string AdminId { get; }

        public FindAllUsersRequest(string adminId)
            : base(AdminTags.FindAllUsersRequest)
        {
            AdminId = adminId;
            // The property and the message entry are set together, so AdminId matches what is
            // sent.
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
        }

        private FindAllUsersRequest(Message message)
            : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
        }

        public static FindAllUsersRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindAllUsersRequest ? null : new FindAllUsersRequest(message);
        }
    }
}
