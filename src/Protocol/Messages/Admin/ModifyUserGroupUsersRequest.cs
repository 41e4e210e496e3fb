/*
 * Pairs a user id with a list of user group ids. The building constructor copies the ids into
 * UserGroupIds and writes each one as a UserGroupId-tagged string entry inside a single
 * ListElement. The message constructor reads the user id back and unwraps every list entry to its
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class ModifyUserGroupUsersRequest : ClientRequestMessage
    {
        public string Id { get; }

        public IReadOnlyList<string> UserGroupIds { get; }

        public ModifyUserGroupUsersRequest(string userId, IEnumerable<string> userGroupIds) : base(AdminTags.ModifyUserGroupUsersRequest)
        {
            Id = userId;
            AddMessage(AdminTags.UserId, new StringElement(userId));

            // Copied into a new list, so later changes to the caller's collection do not alter
            // UserGroupIds; a null collection throws ArgumentNullException here.
            UserGroupIds = new List<string>(userGroupIds);

            var messages = new ListElement();
            foreach (var userGroupId in userGroupIds)
            {
                messages.AddMessage(AdminTags.UserGroupId, new StringElement(userGroupId));
            }
            AddMessage(AdminTags.UserGroupIds, messages);
        }

        public ModifyUserGroupUsersRequest(Message message)
            : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.UserId).Value;
            // Each entry's Element is cast to StringElement, and any other element type throws
            // InvalidCastException.
            UserGroupIds =
                new List<string>(
                    GetElement<ListElement>(AdminTags.UserGroupIds).Value.Select(x => ((StringElement)x.Element).Value)
                        .ToArray());
        }

        public static ModifyUserGroupUsersRequest Convert(Message message)
        {
            return message.Tag != AdminTags.ModifyUserGroupUsersRequest ? null : new ModifyUserGroupUsersRequest(message);
        }
    }
}
