/*
 * Request for the organizations visible to one admin. Its only field is the admin id, stored as a
 * string element. The public constructor builds the request, and Convert restores it from a
 * received message after checking its tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllOrganizationsRequest : ClientRequestMessage
    {
        public string AdminId { get; }

        public FindAllOrganizationsRequest(string adminId)
            : base(AdminTags.FindAllOrganizationsRequest)
        {
            AdminId = adminId;
            // The id goes under the ID tag rather than AdminId, and the message constructor reads
            // it back from the same key. Both sides must keep using ID.
            AddMessage(AdminTags.ID, new StringElement(adminId));
        }

        private FindAllOrganizationsRequest(Message message)
            : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.ID).Value;
        }

        public static FindAllOrganizationsRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindAllOrganizationsRequest ? null : new FindAllOrganizationsRequest(message);
        }
    }
}
