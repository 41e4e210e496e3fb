/*
 * Holds the reply that lists users for a role assignment under the UserInfoes entry of a
 * FindAssignRoleUsersResult message. The parameterless constructor starts an empty list for Add.
 * The private message constructor is reached only through Convert, which returns null for other
 * tags.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAssignRoleUsersResult : DictionaryMessage
    {
        private readonly ListElement _userInfoes;

        public IReadOnlyList<UserInfoMessage> UserInfoes
        {
            get
            {
                // Converts each stored element through UserInfoMessage.Convert into a new list on
                // every read.
                return new List<UserInfoMessage>(_userInfoes.Value.Select(UserInfoMessage.Convert).ToList());
            }
        }

        public FindAssignRoleUsersResult()
            : base(AdminTags.FindAssignRoleUsersResult)
        {
            _userInfoes = new ListElement();
            AddMessage(AdminTags.UserInfoes, _userInfoes);
        }

        private FindAssignRoleUsersResult(Message message)
            : base(message)
        {
            _userInfoes = GetElement<ListElement>(AdminTags.UserInfoes);
        }

        public void Add(UserInfoMessage userInfoMessage)
        {
            _userInfoes.AddMessage(userInfoMessage);
        }

        public static FindAssignRoleUsersResult Convert(Message message)
        {
            return message.Tag != AdminTags.FindAssignRoleUsersResult ? null : new FindAssignRoleUsersResult(message);
        }
    }
}
