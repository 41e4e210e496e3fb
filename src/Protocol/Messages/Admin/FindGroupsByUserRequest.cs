/*
 * Asks for the groups of one user: the user id travels as a single string element under the UserId
 * tag, and Convert turns a received message with the matching tag back into this request.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class FindGroupsByUserRequest : ClientRequestMessage
    {
        public string UserId { get; }
        public FindGroupsByUserRequest(string userId) : base(AdminTags.FindGroupsByUserRequest)
        {
            UserId = userId;
            AddMessage(AdminTags.UserId, new StringElement(userId));
        }

        /// <summary>
        /// Unlike the other parsing constructors in this namespace this one is public, so it can be
        /// called without the tag check that Convert performs.
        /// </summary>
        public FindGroupsByUserRequest(Message message) : base(message)
        {
            UserId = GetElement<StringElement>(AdminTags.UserId).Value;
        }

        public new static FindGroupsByUserRequest Convert(Message message)
        {
            return message.Tag == AdminTags.FindGroupsByUserRequest ? new FindGroupsByUserRequest(message) : null;
        }
    }
}
