/*
 * Holds the list of assistant user records returned for a class lookup. One ListElement is both
 * registered in the message and kept in a field, so entries appended through Add become part of
 * the payload.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
	internal class AdminFindAssistantsSuccess : DictionaryMessage
	{
		private readonly ListElement _userInfoes;

		/// <summary>
		/// Each read converts every entry anew and returns a fresh list, so callers get a snapshot
		/// that later Add calls do not change.
		/// </summary>
		public IReadOnlyList<UserInfoMessage> UserInfoes { get { return new List<UserInfoMessage>(_userInfoes.Value.Select(UserInfoMessage.Convert).ToList()); } }

		public AdminFindAssistantsSuccess()
			: base(AdminTags.AdminFindAssistantsSuccess)
		{
            _userInfoes = new ListElement();
            AddMessage(AdminTags.UserInfoes, _userInfoes);
		}

		private AdminFindAssistantsSuccess(Message message)
			: base(message)
		{
            _userInfoes = GetElement<ListElement>(AdminTags.UserInfoes);
		}

        public void Add(UserInfoMessage userInfoMessage)
        {
            _userInfoes.AddMessage(userInfoMessage);
        }

        public static new AdminFindAssistantsSuccess Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminFindAssistantsSuccess)
			{
				return null;
			}

			return new AdminFindAssistantsSuccess(message);
		}
	}
}
