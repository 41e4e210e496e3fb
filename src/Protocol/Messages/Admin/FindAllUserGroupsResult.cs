/*
 * Holds the reply that lists user groups under the UserGroupInfoes entry of a
 * FindAllUserGroupsResult message. The message constructor is private, so a received message can
 * only be wrapped through Convert, which returns null for other tags. Senders fill the list with
 * Add after using the parameterless constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllUserGroupsResult : DictionaryMessage
    {
        private readonly ListElement _userGroupInfoes;

        public IReadOnlyList<UserGroupInfoMessage> UserGroupInfoes
        {
            get
            {
                // Converts every stored element through UserGroupInfoMessage.Convert into a new
                // list on each read.
                return new List<UserGroupInfoMessage>(_userGroupInfoes.Value.Select(UserGroupInfoMessage.Convert).ToList());
            }
        }

        public FindAllUserGroupsResult()
            : base(AdminTags.FindAllUserGroupsResult)
        {
            _userGroupInfoes = new ListElement();
            AddMessage(AdminTags.UserGroupInfoes, _userGroupInfoes);
        }

        private FindAllUserGroupsResult(Message message)
            : base(message)
        {
            _userGroupInfoes = GetElement<ListElement>(AdminTags.UserGroupInfoes);
        }

        /// <summary>
        /// Appends to the list element that either constructor bound to this instance.
        /// </summary>
        public void Add(UserGroupInfoMessage userGroupInfoMessage)
        {
            _userGroupInfoes.AddMessage(userGroupInfoMessage);
        }

        public static FindAllUserGroupsResult Convert(Message message)
        {
            return message.Tag != AdminTags.FindAllUserGroupsResult ? null : new FindAllUserGroupsResult(message);
        }
    }
}
