/*
 * Requests a single class by id, carrying only the ClassId element. Convert checks the
 * AdminFindClassRequest tag and returns null for any other tag before decoding.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
	internal class AdminFindClassRequest : ClientRequestMessage
    {
        public string ClassId { get; }

		public AdminFindClassRequest(string classId)
			: base(AdminTags.AdminFindClassRequest)
		{
		    ClassId = classId;

            AddMessage(AdminTags.ClassId, new StringElement(ClassId));
        }

		/// <summary>
		/// Reached only through Convert, after the tag has matched.
		/// </summary>
		private AdminFindClassRequest(Message message)
			: base(message)
		{
		    ClassId = GetElement<StringElement>(AdminTags.ClassId).Value;
		}

		public static new AdminFindClassRequest Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminFindClassRequest)
			{
				return null;
			}

			return new AdminFindClassRequest(message);
		}
	}
}
