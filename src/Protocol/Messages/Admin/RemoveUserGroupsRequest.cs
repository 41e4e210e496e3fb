/*
 * Builds and parses a client request listing user group ids to remove, written as string entries
 * inside the UserGroupIds list element.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class RemoveUserGroupsRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> Ids { get; }
        public RemoveUserGroupsRequest(string[] userGroupIds) : base(AdminTags.RemoveUserGroupRequest)
        {
            Ids = new List<string>(userGroupIds);
            var idList = new ListElement();
            foreach (var adminId in userGroupIds)
            {
                // Entries use the generic ID tag, but reading ignores entry tags and only casts
                // each element to StringElement, so the order of the ids is what survives.
                idList.AddMessage(AdminTags.ID, new StringElement(adminId));
            }
            AddMessage(AdminTags.UserGroupIds, idList);
        }

        RemoveUserGroupsRequest(Message message) : base(message)
        {
            Ids = new List<string>(GetElement<ListElement>(AdminTags.UserGroupIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
        }

        public static RemoveUserGroupsRequest Convert(Message message)
        {
            if (message.Tag != AdminTags.RemoveUserGroupRequest)
                return null;
            return new RemoveUserGroupsRequest(message);
        }
    }
}
