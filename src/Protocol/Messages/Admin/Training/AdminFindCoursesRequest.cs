/*
 * Requests one page of courses for an admin. Page index, page size and keyword are handled by the
 * paged-request base class; this type adds only the admin id under AdminId.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminFindCoursesRequest : FindPagedCollectionRequest
    {
        public string AdminId { get; }

        /// <summary>
        /// The base constructor is called first with the paging values, and the AdminId element is
        /// added after them.
        /// </summary>
        public AdminFindCoursesRequest(string adminId, int pageIndex, int pageSize, string keyword)
            : base(AdminTags.AdminFindCoursesRequest, pageIndex, pageSize, keyword)
        {
            AdminId = adminId;
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
        }

        public AdminFindCoursesRequest(Message message)
            : base(message)
        {
            // Only AdminId is read here; the paging fields come from the base class constructor.
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
        }

        public static AdminFindCoursesRequest Convert(Message message)
        {
            return message.Tag == AdminTags.AdminFindCoursesRequest
                ? new AdminFindCoursesRequest(message)
                : null;
        }
    }
}
