/*
 * Builds and parses a client request carrying admin ids to remove. The ids are kept as a read-only
 * list and written as a list element of string entries.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class RemoveAdminRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> Ids { get; }
        public RemoveAdminRequest(string[] adminIds) : base(AdminTags.RemoveAdmin)
        {
            Ids = new List<string>(adminIds);
            var idList = new ListElement();
            foreach (var adminId in adminIds)
            {
                idList.AddMessage(AdminTags.AdminId, new StringElement(adminId));
            }
            AddMessage(AdminTags.AdminIds, idList);
        }

        RemoveAdminRequest(Message message) : base(message)
        {
            // Rebuilds the ids in list order by casting each entry's element to StringElement. The
            // AdminId entry tag is not checked.
            Ids = new List<string>(GetElement<ListElement>(AdminTags.AdminIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
        }

        public static RemoveAdminRequest Convert(Message message)
        {
            if (message.Tag != AdminTags.RemoveAdmin)
                return null;
            
            return new RemoveAdminRequest(message);
        }
    }
}
