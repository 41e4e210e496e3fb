/*
 * Builds and parses a client request listing terminal ids to remove, each a TerminalId string
 * entry inside the TerminalIds list element.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class RemoveTerminalRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> Ids { get; }
        public RemoveTerminalRequest(string[] terminalIds) : base(AdminTags.RemoveTerminalRequest)
        {
            // The ids are copied into the property and the array is walked once to build the list.
            // For ["t1", "t2"] the list gets two entries in that order, and a null array throws in
            // the List constructor.
            Ids = new List<string>(terminalIds);
            ListElement idList = new ListElement();
            foreach (var s in terminalIds)
            {
                idList.AddMessage(AdminTags.TerminalId, new StringElement(s));
            }

            AddMessage(AdminTags.TerminalIds, idList);
        }

        RemoveTerminalRequest(Message message) : base(message)
        {
            Ids = new List<string>(GetElement<ListElement>(AdminTags.TerminalIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
        }

        

        public static RemoveTerminalRequest Convert(Message message)
        {
            if (message.Tag != AdminTags.RemoveTerminalRequest)
                return null;
            return new RemoveTerminalRequest(message);
        }
    }
}
