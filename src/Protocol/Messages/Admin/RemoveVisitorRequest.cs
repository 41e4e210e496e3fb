/*
 * Builds and parses a client request to remove visitors. It carries the user ids as a list element
 * plus a DeleteFromDb flag and a Number integer, each under its own tag.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class RemoveVisitorRequest : ClientRequestMessage
    {
        public IReadOnlyList<string> Ids { get; }
        public bool DeleteFromDb { get; }
        public int Number { get; }

        public RemoveVisitorRequest(IEnumerable<string> userIds, bool deleteFromDb, int number) : base(AdminTags.RemoveVisitorRequest)
        {
            // The input sequence is copied once into Ids and the loop walks that copy, so a lazily
            // produced sequence is enumerated only a single time.
            Ids = new List<string>(userIds);
            var idList = new ListElement();
            foreach (var userId in Ids)
            {
                idList.AddMessage(AdminTags.UserId, new StringElement(userId));
            }
            // The list goes under the same UserIds tag RemoveUserRequest uses; the two requests
            // are told apart by their message tag.
            AddMessage(AdminTags.UserIds, idList);
            DeleteFromDb = deleteFromDb;
            AddMessage(AdminTags.DeleteFromDb, new BoolElement(DeleteFromDb));
            Number = number;
            AddMessage(AdminTags.Number, new IntegerElement(Number));
        }

        RemoveVisitorRequest(Message message) : base(message)
        {
            Ids = new List<string>(GetElement<ListElement>(AdminTags.UserIds).Value.Select(x => ((StringElement)x.Element).Value).ToArray());
            DeleteFromDb = GetElement<BoolElement>(AdminTags.DeleteFromDb).Value;
            Number = GetElement<IntegerElement>(AdminTags.Number).Value;
        }

        public static RemoveVisitorRequest Convert(Message message)
        {
            // Gives the same null-on-mismatch result as the other Convert methods, with the test
            // written the other way round.
            if (message.Tag == AdminTags.RemoveVisitorRequest)
                return new RemoveVisitorRequest(message);
            return null;
        }
    }
}
