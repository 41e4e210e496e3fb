/*
 * Request for the terminals visible to one admin. It carries the admin id as a string under the
 * AdminId tag. Convert checks for the FindAllTerminalsRequest tag before the private message
 * constructor reads the id back.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllTerminalsRequest : ClientRequestMessage
    {
        public string AdminId { get; }

        public FindAllTerminalsRequest(string adminId)
            : base(AdminTags.FindAllTerminalsRequest)
        {
            AdminId = adminId;
            // The AdminId tag used here must match the one that the message constructor reads.
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
        }

        private FindAllTerminalsRequest(Message message)
            : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
        }

        public static FindAllTerminalsRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindAllTerminalsRequest ? null : new FindAllTerminalsRequest(message);
        }
    }
}
