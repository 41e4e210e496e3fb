/*
 * Asks to replace the owners of a course: one id under the ID tag and a list element holding one
 * string entry per owner id. The parsing constructor turns that list back into a read-only list of
 * strings in the same order.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Training
{
    class AdminChangeCourseOwnersRequest : ClientRequestMessage
    {
        public string Id { get; }
        public IReadOnlyList<string> AdminIds { get; }

        /// <summary>
        /// The first parameter is named adminId but is stored as Id under the ID tag. adminIds is
        /// enumerated twice, once for the copy and once for the loop, so it must yield the same
        /// items both times; an empty sequence gives an empty list element.
        /// </summary>
        public AdminChangeCourseOwnersRequest(string adminId, IEnumerable<string> adminIds) : base(AdminTags.AdminChangeCourseOwnersRequest)
        {
            Id = adminId;
            AddMessage(AdminTags.ID, new StringElement(adminId));
            AdminIds = new List<string>(adminIds);
            var list = new ListElement();
            foreach (var item in adminIds)
            {
                list.AddMessage(AdminTags.AdminId, new StringElement(item));
            }
            AddMessage(AdminTags.AdminIds, list);
        }

        public AdminChangeCourseOwnersRequest(Message message) : base(message)
        {
            Id = GetElement<StringElement>(AdminTags.ID).Value;
            // Each entry is cast to StringElement without checking its tag, so an entry of another
            // element type throws an invalid cast exception while parsing.
            AdminIds = new List<string>(GetElement<ListElement>(AdminTags.AdminIds).Value.Select(x =>
            {
                return ((StringElement)x.Element).Value;
            }).ToArray());
        }

        public new static AdminChangeCourseOwnersRequest Convert(Message message)
        {
            return message.Tag == AdminTags.AdminChangeCourseOwnersRequest ? new AdminChangeCourseOwnersRequest(message) : null;
        }
    }
}
