/*
 * Holds the reply that lists cities for a country under the Cities entry. Unlike the province
 * variant, it uses its own FindCitiesByCountryResult tag, so Convert can tell it apart from the
 * request by tag alone. Senders fill the list with Add after using the parameterless constructor.
 */
using System.Collections.Generic;
using System.Linq;
using Alsaren.IUS.Common.Transfer;

namespace Alsaren.miviVel.Protocol.Messages.Admin
{
    internal class FindCitiesByCountryResult : DictionaryMessage
    {
        private readonly ListElement _cityMessages;

        public IReadOnlyList<CityMessage> CityMessages
        {
            get
            {
                // Each read builds a new list of CityMessage values from the stored elements.
                return new List<CityMessage>(_cityMessages.Value.Select(CityMessage.Convert).ToList());
            }
        }

        public FindCitiesByCountryResult()
            : base(AdminTags.FindCitiesByCountryResult)
        {
            _cityMessages = new ListElement();
            AddMessage(AdminTags.Cities, _cityMessages);
        }

        public FindCitiesByCountryResult(Message message)
            : base(message)
        {
            _cityMessages = GetElement<ListElement>(AdminTags.Cities);
        }

        public void Add(CityMessage city)
        {
            _cityMessages.AddMessage(city);
        }

        public static FindCitiesByCountryResult Convert(Message message)
        {
            return message.Tag != AdminTags.FindCitiesByCountryResult ? null : new FindCitiesByCountryResult(message);
        }
    }
}
