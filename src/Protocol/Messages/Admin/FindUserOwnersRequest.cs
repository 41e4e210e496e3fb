/*
 * Asks for the owners of one user, carrying the user id as a single string element under the
 * UserId tag. The parsing constructor is private, so received messages reach it only through
 * Convert, which returns null for any other tag.
 */
using System;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    class FindUserOwnersRequest : ClientRequestMessage
    {
        public string UserId { get; }
        public FindUserOwnersRequest(string userId) : base(AdminTags.FindUserOwnersRequest)
        {
            UserId = userId;
            AddMessage(AdminTags.UserId, new StringElement(userId));
        }

        FindUserOwnersRequest(Message message) : base(message)
        {
            UserId = GetElement<StringElement>(AdminTags.UserId).Value;
        }

        public new static FindUserOwnersRequest Convert(Message message)
        {
            return message.Tag == AdminTags.FindUserOwnersRequest ? new FindUserOwnersRequest(message) : null;
        }
    }
}
