/*
 * Requests one page of an admin's classes. Page index, page size and keyword are handled by the
 * FindPagedCollectionRequest base; this type adds only the admin id under the AdminId tag and
 * reads it back when decoding.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    internal class AdminFindClassesRequest : FindPagedCollectionRequest
    {
        public string AdminId { get; }

        public AdminFindClassesRequest(string adminId, int pageIndex, int pageSize, string keyword)
			: base(AdminTags.AdminFindClassesRequest, pageIndex, pageSize, keyword)
		{
            AdminId = adminId;

            AddMessage(AdminTags.AdminId, new StringElement(adminId));
		}

		private AdminFindClassesRequest(Message message)
			: base(message)
		{
		    AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
		}

		public static new AdminFindClassesRequest Convert(Message message)
		{
			if (message.Tag != AdminTags.AdminFindClassesRequest)
			{
				return null;
			}

			return new AdminFindClassesRequest(message);
		}
	}
}
