/*
 * Wraps the reply that lists admins as a tagged dictionary message whose AdminInfoes entry holds a
 * list element. The parameterless constructor starts an empty list for the sender to fill through
 * Add. Convert checks the tag and then uses the message constructor to reattach to the list inside
 * a received message.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using AdminInfoMessage = Alsaren.miviVel.Protocol.Messages.Admin.Remedical.AdminNameMessage;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllAdminsResult : DictionaryMessage
    {
        private readonly ListElement _adminMessages;

        public IReadOnlyList<AdminInfoMessage> AdminInfoMessages
        {
            get
            {
                // Each read converts every stored entry into a new list, so changes to the
                // returned list never reach the message. Entries are AdminNameMessage through the
                // alias.
                return new List<AdminInfoMessage>(_adminMessages.Value.Select(AdminInfoMessage.Convert).ToList());
            }
        }

        public FindAllAdminsResult()
            : base(AdminTags.FindAllAdminsResult)
        {
            _adminMessages = new ListElement();
            AddMessage(AdminTags.AdminInfoes, _adminMessages);
        }

        public FindAllAdminsResult(Message message)
            : base(message)
        {
            _adminMessages = GetElement<ListElement>(AdminTags.AdminInfoes);
        }

        public void Add(AdminInfoMessage adminInfo)
        {
            _adminMessages.AddMessage(adminInfo);
        }

        public static FindAllAdminsResult Convert(Message message)
        {
            // Returns null rather than throwing when the tag is not FindAllAdminsResult.
            return message.Tag != AdminTags.FindAllAdminsResult ? null : new FindAllAdminsResult(message);
        }
    }
}
