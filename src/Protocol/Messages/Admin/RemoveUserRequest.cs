/*
 * Builds and parses a client request listing user ids to remove, each a UserId string entry inside
 * the UserIds list element.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class RemoveUserRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> Ids { get; }

        public RemoveUserRequest(string[] userIds) : base(AdminTags.RemoveUser)
        {
            Ids = new List<string>(userIds);
            var idList = new ListElement();
            foreach (var userId in userIds)
            {
                idList.AddMessage(AdminTags.UserId, new StringElement(userId));
            }
            AddMessage(AdminTags.UserIds, idList);
        }

        RemoveUserRequest(Message message) : base(message)
        {
            // Rebuilds the ids by casting each entry's element to StringElement, keeping list
            // order; a non-string entry throws InvalidCastException.
            Ids = new List<string>(GetElement<ListElement>(AdminTags.UserIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
        }


        public static RemoveUserRequest Convert(Message message)
        {
            if (message.Tag != AdminTags.RemoveUser)
                return null;
            return new RemoveUserRequest(message);
        }
    }
}
