/*
 * Holds the student user records found for a class. The same ListElement is kept in a field and
 * registered in the message, so Add appends straight into the encoded payload.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
	internal class AdminFindStudentsSuccess : DictionaryMessage
	{
		private readonly ListElement _userInfoes;

		/// <summary>
		/// Converts every entry on each read and returns a new list, which later Add calls leave
		/// unchanged.
		/// </summary>
		public IReadOnlyList<UserInfoMessage> UserInfoes { get { return new List<UserInfoMessage>(_userInfoes.Value.Select(UserInfoMessage.Convert).ToList()); } }

		public AdminFindStudentsSuccess()
			: base(AdminTags.AdminFindStudentsSuccess)
		{
            _userInfoes = new ListElement();
            AddMessage(AdminTags.UserInfoes, _userInfoes);
		}

		private AdminFindStudentsSuccess(Message message)
			: base(message)
		{
            _userInfoes = GetElement<ListElement>(AdminTags.UserInfoes);
		}

        public void Add(UserInfoMessage userInfoMessage)
        {
            _userInfoes.AddMessage(userInfoMessage);
        }

        public static new AdminFindStudentsSuccess Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminFindStudentsSuccess)
			{
				return null;
			}

			return new AdminFindStudentsSuccess(message);
		}
	}
}
