/*
 * Notifies about visitor user ids packed as a list element. The sending constructor wraps each id
 * in a StringElement under the UserId key, inside one ListElement stored under UserIds. The
 * private decoding constructor, reached only through Convert, unpacks that list back into _ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Client.Account
{
    internal class AddVisitorsNotification : DictionaryMessage
    {
        private List<string> _ids;
        public IReadOnlyList<string> VisitorIds => _ids;
        
        public AddVisitorsNotification(IEnumerable<string> ids) : base(AccountTags.AddVisitorsNotification)
        {
            var idlist = ids.ToList();
            var uses = new ListElement();
            foreach (var id in idlist)
            {
                uses.AddMessage(AccountTags.UserId,new StringElement(id));
            }
            AddMessage(AccountTags.UserIds,uses);
        }

        private AddVisitorsNotification(Message message) : base(message)
        {
            // Each list entry's Element is cast to StringElement, so an entry of another kind
            // throws InvalidCastException.
            _ids = GetElement<ListElement>(AccountTags.UserIds).Value.Select(x => ((StringElement)x.Element).Value).ToList();
        }

        public static AddVisitorsNotification Convert(Message message)
        {
            if (message.Tag == AccountTags.AddVisitorsNotification )
            {
                return new AddVisitorsNotification(message);
            }
            return null;
        }
    }
}
