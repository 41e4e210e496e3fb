/*
 * Builds and reads the request to delete several classes in one message. The ids are sent as a
 * single ListElement under ClassIds, one ID entry per id. Convert decodes them through the private
 * constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin.Teaching
{
    class AdminDeleteClassesRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> Ids { get; }

        public AdminDeleteClassesRequest(IEnumerable<string> courseIds)
            : base(AdminTags.AdminDeleteClassesRequest)
        {
            // The constructor parameter is named courseIds, but the values are stored and sent as
            // class ids under ClassIds.
            Ids = courseIds.ToList();
            var li = new ListElement();
            foreach (var id in Ids)
            {
                li.AddMessage(AdminTags.ID, new StringElement(id));
            }
            AddMessage(AdminTags.ClassIds, li);
        }

        AdminDeleteClassesRequest(Message message)
            : base(message)
        {
            // The received ids come back as an array of the string in each entry; an empty list
            // gives an empty array.
            Ids = GetElement<ListElement>(AdminTags.ClassIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray();
        }

        public static AdminDeleteClassesRequest Convert(Message message)
        {
            return message.Tag == AdminTags.AdminDeleteClassesRequest
                ? new AdminDeleteClassesRequest(message)
                : null;
        }
    }
}
