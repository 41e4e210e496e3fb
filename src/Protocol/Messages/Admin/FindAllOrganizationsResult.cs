/*
 * Holds the reply that lists organizations, each stored as an OrganizationNoExpandMessage in a
 * list under the Organizations entry. The parameterless constructor prepares an empty list for
 * Add. Convert checks for the FindAllOrganizationsResult tag and then binds to the list of a
 * received message.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindAllOrganizationsResult : DictionaryMessage
    {
        private readonly ListElement _organizationMessages;

        public IReadOnlyList<OrganizationNoExpandMessage> OrganizationMessages
        {
            get
            {
                // Rebuilds the typed list from the raw elements on each access. Callers that read
                // it repeatedly therefore pay for the conversion every time.
                return new List<OrganizationNoExpandMessage>(_organizationMessages.Value.Select(OrganizationNoExpandMessage.Convert).ToList());
            }
        }

        public FindAllOrganizationsResult()
            : base(AdminTags.FindAllOrganizationsResult)
        {
            _organizationMessages = new ListElement();
            AddMessage(AdminTags.Organizations, _organizationMessages);
        }

        public FindAllOrganizationsResult(Message message)
            : base(message)
        {
            _organizationMessages = GetElement<ListElement>(AdminTags.Organizations);
        }

        public void Add(OrganizationNoExpandMessage organization)
        {
            _organizationMessages.AddMessage(organization);
        }

        public static FindAllOrganizationsResult Convert(Message message)
        {
            // Returns null for any tag other than FindAllOrganizationsResult.
            return message.Tag != AdminTags.FindAllOrganizationsResult ? null : new FindAllOrganizationsResult(message);
        }
    }
}
