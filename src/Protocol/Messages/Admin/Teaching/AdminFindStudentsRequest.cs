/*
 * Requests the students of one class, sending only the class id under the ClassId tag and reading
 * it back by that tag. Convert returns null for messages with any other tag.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
	internal class AdminFindStudentsRequest : ClientRequestMessage
    {
        public string ClassId { get; }

		public AdminFindStudentsRequest(string classId)
			: base(AdminTags.AdminFindStudentsRequest)
		{
		    ClassId = classId;

            AddMessage(AdminTags.ClassId, new StringElement(ClassId));
        }

		private AdminFindStudentsRequest(Message message)
			: base(message)
		{
		    ClassId = GetElement<StringElement>(AdminTags.ClassId).Value;
        }

		public static new AdminFindStudentsRequest Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminFindStudentsRequest)
			{
				return null;
			}

			return new AdminFindStudentsRequest(message);
		}
	}
}
