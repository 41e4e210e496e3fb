/*
 * Holds the reply that lists applications as ApplicationInfoMessage entries under the Applications
 * list. It carries the same FindApplications tag as its request, and its Convert checks only that
 * tag, so it accepts any message with that tag. Senders build an empty list and fill it with Add,
 * while receivers wrap the incoming message.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;
using Alsaren.miviVel.Protocol.Messages.Client.Account;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindApplicationsResult : DictionaryMessage
    {
        private readonly ListElement _applicationMessages;

        public IReadOnlyList<ApplicationInfoMessage> ApplicationMessages
        {
            get
            {
                // Returns a new list converted from the stored elements on each access.
                return new List<ApplicationInfoMessage>(_applicationMessages.Value.Select(ApplicationInfoMessage.Convert).ToList());
            }
        }

        public FindApplicationsResult()
            : base(AdminTags.FindApplications)
        {
            _applicationMessages = new ListElement();
            AddMessage(AdminTags.Applications, _applicationMessages);
        }

        public FindApplicationsResult(Message message)
            : base(message)
        {
            _applicationMessages = GetElement<ListElement>(AdminTags.Applications);
        }
        public void Add(ApplicationInfoMessage application)
        {
            _applicationMessages.AddMessage(application);
        }

        public static FindApplicationsResult Convert(Message message)
        {
            // Checks only the tag, so the check alone does not tell this reply apart from a
            // FindApplicationsRequest.
            return message.Tag != AdminTags.FindApplications ? null : new FindApplicationsResult(message);
        }
    }
}
