/*
 * Paged request for the courses available to one admin. The page index, page size and keyword are
 * handled by FindPagedCollectionRequest, and this class adds the admin id under AdminId. Convert
 * checks the tag before the private message constructor runs the base parsing and then reads the
 * id.
 */
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAvailableCoursesRequest : FindPagedCollectionRequest
    {
        public string AdminId { get; }

        public FindAvailableCoursesRequest(string adminId, int pageIndex, int pageSize, string keyword)
            : base(AdminTags.FindAvailableCoursesRequest, pageIndex, pageSize, keyword)
        {
            AdminId = adminId;
            // The base constructor runs first, so the id is added after the paging fields.
            AddMessage(AdminTags.AdminId, new StringElement(adminId));
        }

        private FindAvailableCoursesRequest(Message message)
            : base(message)
        {
            AdminId = GetElement<StringElement>(AdminTags.AdminId).Value;
        }

        public static FindAvailableCoursesRequest Convert(Message message)
        {
            return message.Tag != AdminTags.FindAvailableCoursesRequest ? null : new FindAvailableCoursesRequest(message);
        }
    }
}
