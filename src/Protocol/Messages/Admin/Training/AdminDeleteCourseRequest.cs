/*
 * Builds and reads the request to delete several courses at once. The ids go out as a ListElement
 * under CourseIds, one ID entry each, and come back as a read-only list.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminDeleteCourseRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> Ids { get; }

        public AdminDeleteCourseRequest(IEnumerable<string> courseIds)
            : base(AdminTags.AdminDeleteCourseRequest)
        {
            // Copying the ids first keeps the Ids property equal to what was encoded.
            Ids = courseIds.ToList();
            var li = new ListElement();
            foreach (var id in Ids)
            {
                li.AddMessage(AdminTags.ID, new StringElement(id));
            }
            AddMessage(AdminTags.CourseIds, li);
        }

        public AdminDeleteCourseRequest(Message message)
            : base(message)
        {
            // Decoding yields an array; each entry's element must be a StringElement or the cast
            // throws.
            Ids = GetElement<ListElement>(AdminTags.CourseIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray();
        }

        public static AdminDeleteCourseRequest Convert(Message message)
        {
            return message.Tag == AdminTags.AdminDeleteCourseRequest
                ? new AdminDeleteCourseRequest(message)
                : null;
        }
    }
}
